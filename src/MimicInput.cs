/*
 * Every 0.3 seconds, after a first wait of 0.5, refreshes the tracked face and picks from mimics
 * the one whose distances differ least, exposing its enum value through CurrentMimic.
 */
using UnityEngine;



public class MimicInput : MyMonoBehaviour
{
    public Mimic trackedMimic;
	public Mimic[] mimics;
	private float[] mimicsDifferences;
    // current selected mimic
	public Mimic currentBest;

	private float vSliderValue;
	private float differenceValueUsed;
	private float timer = 0.5f;

    public enum Mimics { Lego_1 , Lego_2 , Lego_3 , Lego_4 , Lego_5, Lego_6, Lego_7 };
    #region MyMonoBehaviour implementation

    public override void StartMe()
    {
        trackedMimic.StartMe();
        foreach (Mimic m in mimics)
        {            
            m.StartMe();
        }
        
        mimicsDifferences = new float[mimics.Length];
    }

    public Mimics CurrentMimic
    {
        get
        {
            if (currentBest == null)
            {
                // Before the first pick, Lego_5 is reported.
                return Mimics.Lego_5; // Normal mimic
            }
            return currentBest.mimic;
        }
    }

    public override void RenderMe(float sizefactor)
    {
    }

    public override void UpdateMe()
    {
        timer -= Time.deltaTime;

        if (timer > 0)
        {
            return;
        }

        // The timer is reset to 0.3 rather than added to, so any overshoot past the wait is
        // dropped.
        timer = 0.3f;

        trackedMimic.UpdateMe();

        // When mimics is empty, currentBest becomes trackedMimic itself; on equal scores the
        // earlier entry wins, because the test is strict.
        Mimic best = trackedMimic;
        float bestDifference = float.PositiveInfinity;
        int mc = 0;

        foreach (Mimic m in mimics)
        {
            float dif = trackedMimic.compareMimics(m);
            mimicsDifferences[mc] = dif;

            if (dif < bestDifference)
            {
                bestDifference = dif;
                best = m;
            }
            mc++;
        }

        currentBest = best;
    }

    #endregion
}
