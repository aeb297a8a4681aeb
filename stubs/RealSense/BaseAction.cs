// Stand-in for the RealSense Unity toolkit's BaseAction (a depth-camera device's toolkit): an action
// holds triggers, each with rules; the action asks them each frame whether they fired.
using UnityEngine;

namespace RSUnityToolkit
{
    public class BaseAction : MonoBehaviour
    {
        public Trigger[] SupportedTriggers;

        // Protected so that the engine's message lookup finds it from the derived action. The
        // defaults are set once; triggers already set up (e.g. on a copy) are kept.
        protected void Awake()
        {
            if (SupportedTriggers != null && SupportedTriggers.Length > 0)
            {
                return;
            }
            SetDefaultTriggers();
            if (SupportedTriggers == null)
            {
                SupportedTriggers = new Trigger[0];
            }
            for (int i = 0; i < SupportedTriggers.Length; i++)
            {
                SetDefaultTriggerValues(i, SupportedTriggers[i]);
            }
        }

        protected virtual void SetDefaultTriggers()
        {
        }

        public virtual void SetDefaultTriggerValues(int index, Trigger trigger)
        {
        }

        public virtual string GetActionDescription()
        {
            return "";
        }

        // Adds a component to this action's object (the toolkit hides it from the inspector).
        protected T AddHiddenComponent<T>() where T : Component
        {
            return gameObject.AddComponent<T>();
        }

        // A trigger succeeds in this frame when any of its rules fires.
        public void ProcessAllTriggers()
        {
            if (SupportedTriggers == null)
            {
                return;
            }
            foreach (Trigger trigger in SupportedTriggers)
            {
                if (trigger == null)
                {
                    continue;
                }
                trigger.Success = false;
                if (trigger.Rules == null)
                {
                    continue;
                }
                foreach (BaseRule rule in trigger.Rules)
                {
                    if (rule != null && rule.Process())
                    {
                        trigger.Success = true;
                        break;
                    }
                }
            }
        }
    }
}
