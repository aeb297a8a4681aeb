/*
 * Wraps one instantiated clip prefab so that its movie texture and audio source play, pause and
 * stop together. Awake must find ClipPrefab assigned: it creates the clip, caches its AudioSource,
 * GUITexture and MovieTexture, and applies Loop to both the movie and the audio. Play, Pause and
 * Stop then act on whichever of these exist. Play and Stop also show and hide the clip object. If
 * the clip carries an NGUISlideshow, that slideshow gets this instance as its controller and sets
 * the complete flag on it.
 */
using UnityEngine;

public class ControlledMovieTexture : MyMonoBehaviour
{
    public GameObject ClipPrefab;
    public bool Loop;
    /// <summary>
    /// The instance created from ClipPrefab in Awake; every playback method acts on it.
    /// </summary>
    private GameObject _ClipGO;
    private AudioSource _AudioSource;
    private GUITexture _GuiTexture;
    private MovieTexture _MovieTexture;
    /// <summary>
    /// _StartColor is the GUITexture color read in Awake, and _DimColor is the same color with its
    /// alpha lowered; DimVideo switches between the two.
    /// </summary>
    private Color _StartColor;
    private Color _DimColor;
    /// <summary>
    /// Set by NGUISlideshow once its slides count as seen.
    /// </summary>
    internal bool complete;

    private void Awake()
    {
        // Without a prefab nothing is created and _ClipGO stays null, so GuiPlaybackControls draws
        // nothing; Play and Stop need Awake to have created the clip.
        if (ClipPrefab == null)
            return;

        _ClipGO = Instantiate(ClipPrefab) as GameObject;

        ClipIsDestroyed = false;

        _AudioSource = _ClipGO.GetComponent(typeof(AudioSource)) as AudioSource;
        if (_AudioSource != null)
        {
            // Loop goes to the audio here and to the movie below, so both either repeat or end
            // together.
            _AudioSource.loop = Loop;
        }

        _GuiTexture = _ClipGO.GetComponent(typeof(GUITexture)) as GUITexture;
        if (_GuiTexture != null)
        {
            _MovieTexture = _GuiTexture.texture as MovieTexture;
            if (_MovieTexture != null)
                _MovieTexture.loop = Loop;
            _StartColor = _GuiTexture.color;
        }
        // Hands this component to the slideshow so it can set complete on it.
        if (_ClipGO.GetComponent<NGUISlideshow>())
        {
            _ClipGO.GetComponent<NGUISlideshow>().controller = this;
        }
        // Only the alpha changes, e.g. white (1,1,1,1) becomes (1,1,1,0.15).
        _DimColor = _StartColor;
        _DimColor.a = 0.15f;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    private const float btnWidth = 100f;
    private const float btnHeight = 50f;

    public bool HasSoundSource
    {
        get { return _AudioSource != null; }
    }

    public bool ClipIsDestroyed { get; private set; }

    public override void StartMe() { }

    public override void UpdateMe() { }

    public override void RenderMe(float sizefactor) { }

    public void GuiPlaybackControls()
    {
        if (_ClipGO == null)
            return;

        // The buttons stack down the left edge at y = 0, 50 and 100; the Stop row uses btnWidth
        // (100), which equals two button heights.
        if (GUI.Button(new Rect(0f, 0f, btnWidth, btnHeight), "Play"))
        {
            Play();
        }
        if (GUI.Button(new Rect(0f, btnHeight, btnWidth, btnHeight), "Pause"))
        {
            Pause();
        }

        if (GUI.Button(new Rect(0f, btnWidth, btnWidth, btnHeight), "Stop"))
        {
            Stop();
        }
    }

    public void Play()
    {
        // The object is reactivated because Stop deactivates it.
        _ClipGO.SetActive(true);
        if (_MovieTexture != null)
            _MovieTexture.Play();
        // Play is called every frame that nobody is detected; a playing sound goes on rather than restarting.
        if (!HasSoundSource || _AudioSource.isPlaying)
            return;

        _AudioSource.Play();
    }

    public void Pause()
    {
        if (_MovieTexture != null)
            _MovieTexture.Pause();
        if (!HasSoundSource)
            return;

        _AudioSource.Pause();
    }

    public void Stop()
    {
        if (_MovieTexture != null)
            _MovieTexture.Stop();
        if (HasSoundSource)
        {
            _AudioSource.Stop();
            // Rewinding to 0 makes the next Play start the sound from the beginning instead of
            // resuming it.
            _AudioSource.time = 0f;
        }
        _ClipGO.SetActive(false);

    }

    public void DimVideo(bool dim)
    {
        // Without a GUITexture, DimVideo does nothing.
        if (_GuiTexture)
        {
            if (dim)
            {
                _GuiTexture.color = _DimColor;
            }
            else
            {
                _GuiTexture.color = _StartColor;
            }
        }
    }


    public void DestroyClipObject()
    {
        Destroy(_ClipGO);

        // Callers can check this flag to know the clip object has been destroyed.
        ClipIsDestroyed = true;
    }

}
