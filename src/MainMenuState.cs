/*
 * Drives the main menu. Initialization instantiates the menu objects and sounds. Starting creates
 * and applies render settings and destroys any existing Character and Hovercraft singletons.
 * Running replaces the home background music with this state's sound. Updates and rendering go to
 * the menu objects, and stop and destroy release the sound and the instantiated objects.
 */
using UnityEngine;
using System.Collections;

public class MainMenuState : GameState
{
    public MainMenuObjects stateObjectPrefab;
    public MainMenuObjects stateObjects;
    private RenderSettingsController rendererSetting;
    public RenderSettingsController renderSettingPrefab;

    public SoundsHolder soundsPrefab;
    private SoundsHolder sounds;

    private HovercraftModel loadedBoard;
    private Character loadedChar;

    protected override IEnumerator InitializeMeImplementation()
	{
        stateObjects = (MainMenuObjects)Object.Instantiate(stateObjectPrefab);
        this.sounds = (SoundsHolder)Object.Instantiate(this.soundsPrefab);

        yield return new WaitForSeconds(0.0f);
    }

    public override void StartMeImplementation()
    {
        // Render settings are created on start here, where LoadingState creates them during
        // initialization.
        this.rendererSetting = (RenderSettingsController)Object.Instantiate(this.renderSettingPrefab);
        this.rendererSetting.SetValues();
        stateObjects.StartMe();

        if (Singleton<Character>.hasInstance) {
            // Both the GameObject and the singleton component are destroyed. The hasInstance check
            // leaves things alone when none exists.
            Object.Destroy(Singleton<Character>.Instance.gameObject);
            Object.Destroy(Singleton<Character>.Instance);
        }

        if (Singleton<Hovercraft>.hasInstance) {
            Object.Destroy(Singleton<Hovercraft>.Instance.gameObject);
            Object.Destroy(Singleton<Hovercraft>.Instance);
        }
    }

    public override void RunImplementation()
    {
        if (Singleton<SoundManager>.Instance.standardSoundsHolder.sources[(int)SoundManager.StandardSounds.PLAYER_HOME_BG].isPlaying)
        {
            Singleton<SoundManager>.Instance.StopStandardAudio(SoundManager.StandardSounds.PLAYER_HOME_BG);
        }
        Singleton<SoundManager>.Instance.PlayAudio(this.sounds, 0);
    }

    public override void AtomicUpdateMe()
    {
    }

    public override void UpdateMe()
    {
        // Unlike LoadingState, updates are forwarded on every call whatever the state.
        base.UpdateMe();
        stateObjects.UpdateMe();
    }

    public override void RenderMe(float sizeFactor)
    {
        stateObjects.RenderMe(sizeFactor);
    }

    public override void StopMeImplementation()
    {
        Singleton<SoundManager>.Instance.StopAudio(this.sounds, 0);
    }

    protected override IEnumerator DestroyMeImplementation()
    {
        stateObjects.DestroyMe();
        if (this.rendererSetting != null)
        {
            GameObject.Destroy(this.rendererSetting.gameObject);
        }

        if (this.sounds != null)
            Object.Destroy(this.sounds.gameObject);

        // The zero-second wait is what makes this method a coroutine.
        yield return new WaitForSeconds(0.0f);
    }
}
