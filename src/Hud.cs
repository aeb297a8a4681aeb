/*
 * Draws the race HUD each frame with Unity's immediate-mode GUI. It shows a centred stud counter
 * with a multiplier icon and a portal counter at the top left. A bottom-right panel holds a fill
 * bar for the current race type's resource and six hovercraft module slots. RenderMe fades
 * everything by the tutorial alpha, draws the score area, then opens a bottom-right group in which
 * RenderStats and RenderHovercraftModules draw. StartMe must run before rendering, and
 * hovercraftStats must be set, because both are read on every frame. The blink coroutines only
 * flip fields (blinkHUD, lastBrokenModule, indicatorToUse, barBlinked) that the render methods
 * read on later frames.
 */
using UnityEngine;

public class Hud : Singleton<Hud> {
    public GUIStyle[] studNumbers;
    public GUIStyle[] studNumbersBlue;
    public GUIStyle[] studMultiplyer;
    public GUIStyle studs;
    public GUIStyle portals;
    public bool bonusStuds;

    public GUIStyle wingIcon3D;
    public GUIStyle boosterIcon3D;
    public GUIStyle shieldIcon3D;

    public GUIStyle wingIcon;
    public GUIStyle boosterIcon;
    public GUIStyle shieldIcon;
    public GUIStyle whiteIcon;
    public GUIStyle noModuleIcon;
    public GUIStyle hoverboardDiagram;
    public GUIStyle hoverboardDiagramBackground;
    public GUIStyle indicator;
    public GUIStyle inactiveIndicator;
    public GUIStyle doubleStud;

    public bool blinkHUD;
    private Color blinkColor = Color.blue;
    /// <summary>
    /// Slot index, 0 to 5, that RenderHovercraftModules draws with whiteIcon while blinkHUD is on
    /// and that slot is empty.
    /// </summary>
    private int lastBrokenModule;
    /// <summary>
    /// Cleared while the shield is below max. On the first frame the shield is full again,
    /// RenderStats sees false and starts BlinkIndicator, which sets this back to true at once, so
    /// only one blink runs per refill.
    /// </summary>
    private bool barBlinked = true;

    public GUIStyle studText;

    float currentSizeFactor;

    RaceState raceState;
    /// <summary>
    /// Phase origin for the bonus multiplier pulse; at this moment sin(0)=0, so the pulse sits at
    /// its midpoint 1.1.
    /// </summary>
    float doubleStudTimeStamp;

    #region Getter & Setter
    public int Studs { get; set; }

    /// <summary>
    /// Index into studMultiplyer. In bonus mode the index becomes (m+1)*2-1, so m=0 uses entry 1
    /// and m=2 uses entry 5, and the array must be long enough for that.
    /// </summary>
    public int StudMultiplyer { get; set; }

    public HovercraftStats hovercraftStats { get; set; }
    #endregion

    private GUIStyle indicatorToUse;

    /// <summary>
    /// Caches the race state by its enum index in GameController.states. RenderStats reads
    /// currentRaceType from it every frame, so this must run before the first RenderMe.
    /// </summary>
    public override void StartMe() {
        raceState = (RaceState) GameController.Instance.states[(int)GameController.States.RACE];

        indicatorToUse = indicator;
    }
    public override void UpdateMe() {
    }
    /// <summary>
    /// Alpha is 1 minus the tutorial alpha, so alphaStatus 0.25 draws the HUD at 0.75. The group's
    /// right edge lands at Screen.width-100*sf (987-887) and its bottom at
    /// Screen.height-offset-100*sf (1077-977), so the panel keeps a 100-unit margin whatever the
    /// scale.
    /// </summary>
    public override void RenderMe(float sizeFactor) {
        var originalGuiColor = GUI.color;
        var guiColor = originalGuiColor;
        guiColor.a = 1 - TutorialNgui.alphaStatus;
        GUI.color = guiColor;
        currentSizeFactor = sizeFactor;
        RenderScoreArea(sizeFactor);

        // Outside the target aspect ratio the panel is lifted by the manager's yOffset; the score
        // area applies the same offset downward from the top.
        int offset = (AspectRatioManager.Instance.IsTargetAspectRatio ? 0 : AspectRatioManager.Instance.yOffset);

        GUI.BeginGroup(new Rect(Screen.width - 987 * sizeFactor,
                                Screen.height - offset - 1077 * sizeFactor,
                                887 * sizeFactor,
                                977 * sizeFactor));
        RenderStats(sizeFactor);
        RenderHovercraftModules(sizeFactor);
        GUI.EndGroup();

        // Restores the colour so GUI code drawn later is not faded by the tutorial alpha.
        GUI.color = originalGuiColor;
    }

    public void ActivateDoubleStudAnimation(bool activate) {
        // Restarts the pulse phase used by RenderScoreArea.
        doubleStudTimeStamp = Time.time;
    }

    #region BlinkCoroutines
    /// <summary>
    /// Alternates active and inactive indicator styles every 0.3 s, giving three flashes over 1.8
    /// s, and always ends on the active style.
    /// </summary>
    private System.Collections.IEnumerator BlinkIndicator() {
        barBlinked = true;
        indicatorToUse = indicator;
        yield return new WaitForSeconds(0.3f);
        indicatorToUse = inactiveIndicator;
        yield return new WaitForSeconds(0.3f);
        indicatorToUse = indicator;
        yield return new WaitForSeconds(0.3f);
        indicatorToUse = inactiveIndicator;
        yield return new WaitForSeconds(0.3f);
        indicatorToUse = indicator;
        yield return new WaitForSeconds(0.3f);
        indicatorToUse = inactiveIndicator;
        yield return new WaitForSeconds(0.3f);
        indicatorToUse = indicator;
    }

    /// <summary>
    /// Callers must run this with StartCoroutine. It records the broken slot, then turns blinkHUD
    /// on three times for 0.3 s each over 1.8 s. It ends with blinkHUD false, so the diagram's red
    /// tint and the white slot both stop.
    /// </summary>
    public System.Collections.IEnumerator BlinkHUD(int index) {
        lastBrokenModule = index;
        blinkHUD = true;
        yield return new WaitForSeconds(0.3f);
        blinkHUD = false;
        yield return new WaitForSeconds(0.3f);
        blinkHUD = true;
        yield return new WaitForSeconds(0.3f);
        blinkHUD = false;
        yield return new WaitForSeconds(0.3f);
        blinkHUD = true;
        yield return new WaitForSeconds(0.3f);
        blinkHUD = false;
    }
    #endregion


    private void RenderStats(float sizeFactor) {
        GUI.Label(new Rect(0,0,887 * sizeFactor,977 * sizeFactor),string.Empty,hoverboardDiagramBackground);
        // Width in design units of the empty part of the 454-unit bar; race types outside the
        // switch keep 0 and show a full bar.
        float indiLength = 0;
        switch (raceState.currentRaceType) {
            case RaceState.RaceTypes.RACE_GROUND:
                // Empty share times 454. For example, max 100 and current 75 gives 454/100*25 =
                // 113.5, so 340.5 units stay visible.
                indiLength = 454f/ hovercraftStats.MaxShield*(hovercraftStats.MaxShield - hovercraftStats.CurrentShield);
                // While the shield is not full, the bar shows the inactive style, and any running
                // blink is overridden on the next frame.
                if (hovercraftStats.CurrentShield < hovercraftStats.MaxShield) {
                    indicatorToUse = inactiveIndicator;
                    barBlinked = false;
                }
                else if (barBlinked == false) {
                    StartCoroutine(BlinkIndicator());
                }
                break;
            case RaceState.RaceTypes.RACE_BOOSTER:
                // Booster and bonus races force the active style, so an inactive style left over
                // from a ground race does not persist.
                indicatorToUse = indicator;
                indiLength = 454f/ hovercraftStats.CurrentConfigMaxBoosterValue()*(hovercraftStats.CurrentConfigMaxBoosterValue() - hovercraftStats.CurrentBooster);
                break;
            case RaceState.RaceTypes.RACE_BONUS:
                indicatorToUse = indicator;
                indiLength = 454f/ hovercraftStats.CurrentConfigMaxWingValue()*(hovercraftStats.CurrentConfigMaxWingValue() - hovercraftStats.CurrentWing);
                break;
        }
        // The group is narrowed to the filled width and clips the full-width indicator label drawn
        // inside, so the bar empties from its right end.
        GUI.BeginGroup(new Rect(310*sizeFactor,
                               81*sizeFactor,
                               (454-indiLength) * sizeFactor,
                               140 * sizeFactor));
        GUI.Label(new Rect(0,0,454 * sizeFactor, 140 * sizeFactor), string.Empty,indicatorToUse);
        GUI.EndGroup();
        var tempColor = GUI.color;
        // Red tint for the diagram only; the saved colour is restored right after so icons drawn
        // next are not tinted.
        if (blinkHUD) {
            GUI.color = Color.red;
        }
        GUI.Label(new Rect(0,0,887 * sizeFactor, 977 * sizeFactor), string.Empty,hoverboardDiagram);
        GUI.color = tempColor;
        // Overlays the 3D icon of the resource the bar is tracking in the diagram's top-left
        // corner.
        switch (raceState.currentRaceType) {
            case RaceState.RaceTypes.RACE_GROUND:
                GUI.Label(new Rect(0,0,368 * sizeFactor, 344 * sizeFactor), string.Empty, shieldIcon3D);
                break;
            case RaceState.RaceTypes.RACE_BOOSTER:
                GUI.Label(new Rect(0,0,368 * sizeFactor, 344 * sizeFactor), string.Empty, boosterIcon3D);
                break;
            case RaceState.RaceTypes.RACE_BONUS:
                GUI.Label(new Rect(0,0,368 * sizeFactor, 344 * sizeFactor), string.Empty, wingIcon3D);
                break;
        }
    }

    private void RenderScoreArea(float sizeFactor) {
        // Only the rect's width is used. With 7 digits this is 7*150-6*30 = 870 units, which sizes
        // the centred group before any digit is drawn.
        float length = getRenderNumberLength(new Rect(750 * sizeFactor, 80 * sizeFactor, 150 * sizeFactor, 200 * sizeFactor), 30 * sizeFactor, 7);

        // Total width = 350 + 870 + 40 + 300 = 1560 units, which is used to centre the group on
        // screen.
        float scoreLength = 350 * sizeFactor + length + 40 * sizeFactor + 300 * sizeFactor;

        int offset = (AspectRatioManager.Instance.IsTargetAspectRatio ? 0 : AspectRatioManager.Instance.yOffset);

        GUI.BeginGroup(new Rect(Screen.width / 2f - scoreLength / 2f,
                               offset + 20 * sizeFactor,
                               scoreLength,
                               368 * sizeFactor));
        GUI.Label(new Rect(0 * sizeFactor, 70 * sizeFactor, 212 * sizeFactor, 212 * sizeFactor), string.Empty, studs);

        // RenderNumber returns the same 870-unit length, which places the multiplier icon at
        // 350+870 = 1220 units.
        length = RenderNumber(Studs, studNumbers, new Rect(300 * sizeFactor, 80 * sizeFactor, 150 * sizeFactor, 200 * sizeFactor), 30 * sizeFactor, 7);
        if (!bonusStuds) {
            GUI.Label(new Rect(350 * sizeFactor + length, 30 * sizeFactor, 296 * sizeFactor, 296 * sizeFactor), string.Empty, studMultiplyer[StudMultiplyer]);
        }
        else {
            // Scale oscillates between 0.9 and 1.3 with a period of 2π/3 ≈ 2.09 s.
            float multiplierPulse = Mathf.Lerp(0.9f, 1.3f, (Mathf.Sin((Time.time - doubleStudTimeStamp) * 3) + 1) / 2f);
            // Size change of the 296-unit icon. It is negative when the pulse is above 1, e.g.
            // pulse 1.3 gives -88.8. Shifting by half of it keeps the icon centred while it grows
            // or shrinks.
            float diff = (296 * sizeFactor) - (296 * sizeFactor) * multiplierPulse;
            GUI.Label(new Rect(350 * sizeFactor + length + diff / 2f, 30 * sizeFactor + diff / 2, 296 * sizeFactor * multiplierPulse, 296 * sizeFactor * multiplierPulse), string.Empty, studMultiplyer[(StudMultiplyer + 1) * 2 - 1]);
        }

        GUI.EndGroup();

        length = getRenderNumberLength(new Rect(750 * sizeFactor, 80 * sizeFactor, 150 * sizeFactor, 200 * sizeFactor), 30 * sizeFactor, 2);

        // Portal counter group sits at the left edge, 20 units higher than the stud group.
        GUI.BeginGroup(new Rect(20 * sizeFactor,
                               offset + -20 * sizeFactor,
                               scoreLength,
                               368 * sizeFactor));
        GUI.Label(new Rect(0 * sizeFactor, 70 * sizeFactor, 287 * sizeFactor, 287 * sizeFactor), string.Empty, portals);
        // Portals used in this run, drawn as two blue digits.
        length = RenderNumber((int) Statistics.Get(Statistics.StatisticsEntry.PortalsUsedRun), studNumbersBlue, new Rect(300 * sizeFactor, 120 * sizeFactor, 150 * sizeFactor, 200 * sizeFactor), 30 * sizeFactor, 2);
        GUI.EndGroup();
    }

    private GUIStyle GetModuleIcon(Module module) {
        // Module types outside these three fall through to null.
        switch (module.Type) {
            case ModuleManager.ModuleType.Booster: return boosterIcon;
            case ModuleManager.ModuleType.Shield:  return shieldIcon;
            case ModuleManager.ModuleType.Wing:    return wingIcon;
        }
        return null;
    }

    /// <summary>
    /// Six fixed slots, each a 199-unit square whose top-left is its listed point minus 100, so it
    /// is roughly centred on that point. For each slot an installed module shows its type icon. An
    /// empty slot flashes white while it is the blinking broken slot, otherwise it shows
    /// noModuleIcon. Modules must have at least six entries.
    /// </summary>
    private void RenderHovercraftModules(float sizeFactor) {
        var tempColor = GUI.color;
        if (hovercraftStats.hovercraft.Modules[3] != null) {
            GUI.Label(new Rect(685 * sizeFactor - 100 * sizeFactor, 819 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, GetModuleIcon(hovercraftStats.hovercraft.Modules[3]));

        }
        else if (blinkHUD && lastBrokenModule == 3) {
            GUI.Label(new Rect(685 * sizeFactor - 100 * sizeFactor, 819 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, whiteIcon);
        }
        else {
            GUI.Label(new Rect(685 * sizeFactor - 100 * sizeFactor, 819 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, noModuleIcon);
        }
        GUI.color = tempColor;

        if (hovercraftStats.hovercraft.Modules[2] != null) {
            GUI.Label(new Rect(203 * sizeFactor - 100 * sizeFactor, 819 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, GetModuleIcon(hovercraftStats.hovercraft.Modules[2]));
        }
        else if (blinkHUD && lastBrokenModule == 2) {
            GUI.Label(new Rect(203 * sizeFactor - 100 * sizeFactor, 819 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, whiteIcon);
        }
        else {
            GUI.Label(new Rect(203 * sizeFactor - 100 * sizeFactor, 819 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, noModuleIcon);
        }
        GUI.color = tempColor;

        if (hovercraftStats.hovercraft.Modules[1] != null) {
            GUI.Label(new Rect(528 * sizeFactor - 100 * sizeFactor, 688 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, GetModuleIcon(hovercraftStats.hovercraft.Modules[1]));
        }
        else if (blinkHUD && lastBrokenModule == 1) {
            GUI.Label(new Rect(528 * sizeFactor - 100 * sizeFactor, 688 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, whiteIcon);
        }
        else {
            GUI.Label(new Rect(528 * sizeFactor - 100 * sizeFactor, 688 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, noModuleIcon);
        }
        GUI.color = tempColor;

        if (hovercraftStats.hovercraft.Modules[0] != null) {
            GUI.Label(new Rect(359 * sizeFactor - 100 * sizeFactor, 688 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, GetModuleIcon(hovercraftStats.hovercraft.Modules[0]));
        }
        else if (blinkHUD && lastBrokenModule == 0) {
            GUI.Label(new Rect(359 * sizeFactor - 100 * sizeFactor, 688 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, whiteIcon);
        }
        else {
            GUI.Label(new Rect(359 * sizeFactor - 100 * sizeFactor, 688 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, noModuleIcon);
        }
        GUI.color = tempColor;

        if (hovercraftStats.hovercraft.Modules[5] != null) {
            GUI.Label(new Rect(616 * sizeFactor - 100 * sizeFactor, 422 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, GetModuleIcon(hovercraftStats.hovercraft.Modules[5]));
        }
        else if (blinkHUD && lastBrokenModule == 5) {
            GUI.Label(new Rect(616 * sizeFactor - 100 * sizeFactor, 422 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, whiteIcon);
        }
        else {
            GUI.Label(new Rect(616 * sizeFactor - 100 * sizeFactor, 422 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, noModuleIcon);
        }
        GUI.color = tempColor;

        if (hovercraftStats.hovercraft.Modules[4] != null) {
            GUI.Label(new Rect(272 * sizeFactor - 100 * sizeFactor, 422 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, GetModuleIcon(hovercraftStats.hovercraft.Modules[4]));
        }
        else if (blinkHUD && lastBrokenModule == 4) {
            GUI.Label(new Rect(272 * sizeFactor - 100 * sizeFactor, 422 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, whiteIcon);
        }
        else {
            GUI.Label(new Rect(272 * sizeFactor - 100 * sizeFactor, 422 * sizeFactor - 100 * sizeFactor, 199 * sizeFactor, 199 * sizeFactor), string.Empty, noModuleIcon);
        }
        GUI.color = tempColor;

    }
    #region NumberDrawing

    /// <summary>
    /// gets the length of a RenderNumber call with the given number of maxdigits
    /// </summary>
    private float getRenderNumberLength(Rect firstDigitRect, float overlapping, int maxdigits) {
        // Slots advance by width minus overlap. With 7 digits, width 150 and overlap 30 this gives
        // 7*150-6*30 = 870.
        return (maxdigits) * firstDigitRect.width - ((maxdigits - 1) * overlapping);
    }

    /// <summary>
    /// Draws digits from the rightmost slot leftward, peeling them off with %10 and /10, then pads
    /// the remaining slots with zero. For example, 42 with 7 slots gives "0000042". Zero or
    /// negative input skips the loop and shows all zeros. A number longer than maxdigits keeps
    /// drawing at negative slots left of firstDigitRect.x. With leftAligned false, everything
    /// shifts left by the total length, so x becomes the right edge. styles must hold ten entries.
    /// </summary>
    private float RenderNumber(int number, GUIStyle[] styles, Rect firstDigitRect, float overlapping, int maxdigits, bool leftAligned = true) {
        float newLength = (maxdigits) * firstDigitRect.width - ((maxdigits - 1) * overlapping);

        int digit = 0;
        // Converts the count to the index of the rightmost slot.
        maxdigits--;
        float diff = 0f;
        if (!leftAligned) {
            diff = newLength;
        }

        while (number > 0) {
            digit = number % 10;
            number /= 10;
            GUI.Label(new Rect(firstDigitRect.x + maxdigits * (firstDigitRect.width - overlapping) - diff, firstDigitRect.y, firstDigitRect.width, firstDigitRect.height), string.Empty, styles[digit]);
            maxdigits--;
        }
        for (; maxdigits >= 0; maxdigits--) {
            GUI.Label(new Rect(firstDigitRect.x + maxdigits * (firstDigitRect.width - overlapping) - diff, firstDigitRect.y, firstDigitRect.width, firstDigitRect.height), string.Empty, styles[0]);
        }

        return newLength;
    }
    #endregion
}
