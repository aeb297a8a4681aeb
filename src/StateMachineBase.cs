/*
 * Drives a state machine by naming convention. Assigning currentState starts the old state's
 * ExitState coroutine. It then binds the state's methods named with _Update, _EnterState and
 * _ExitState by reflection, with do-nothing fallbacks, and starts EnterState last, so an
 * EnterState that assigns currentState before yielding leaves the new state's bindings in place.
 * UpdateMe calls the bound Update.
 */
using System;
using System.Reflection;
using System.Collections;

public abstract class StateMachineBase : MyMonoBehaviour
{
    private Enum _currentState;
    public Enum currentState
    {
        get { return _currentState; }
        set { _currentState = value; ConfigureCurrentState(); }
    }

    public Action DoUpdate = DoNothing;
    public Func<IEnumerator> ExitState = DoNothingCoroutine;

    private static void DoNothing() { }
    private static IEnumerator DoNothingCoroutine()
    {
        yield break;
    }

    private void ConfigureCurrentState()
    {
        if (ExitState != null)
            StartCoroutine(ExitState());
        
        DoUpdate = ConfigureDelegate<Action>("Update", DoNothing);
        var enterState = ConfigureDelegate<Func<IEnumerator>>("EnterState", DoNothingCoroutine);
		
        ExitState = ConfigureDelegate<Func<IEnumerator>>("ExitState", DoNothingCoroutine);
		
        StartCoroutine(enterState());
    }

    private T ConfigureDelegate<T>(string methodRoot, T Default) where T : class
    {
        // Looks up instance methods of any visibility on the concrete type; state Grabbed with
        // root Update finds Grabbed_Update.
        MethodInfo method = GetType().GetMethod(_currentState.ToString() + "_" + methodRoot, BindingFlags.InvokeMethod | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
        return (method != null) ? Delegate.CreateDelegate(typeof(T), this, method) as T : Default;
    }
   	public override void StartMe()
	{
	}
	
	public override void UpdateMe ()
	{
		DoUpdate();
	}
	
	public override void RenderMe (float sizefactor)
	{
	}
}
