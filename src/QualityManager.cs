/*
 * Picks a rendering quality level and crowd settings from the CPU name reported by SystemInfo.
 * CurrentProcessorType reads the name on each access, and StartMe passes it to SetQuality once at
 * startup. SetQuality uses the enum value directly as a quality-level index and also sets two
 * static crowd dividers.
 */
using UnityEngine;
using System;

public class QualityManager : Singleton<QualityManager>
{
    public enum ProcessorType
    {
        NoneIntel,
        Intel_i3,
        Intel_i5,
        Intel_i7
    }

    public ProcessorType CurrentProcessorType
    {
        get
        {
            // The vendor match ignores case, but the model checks are case-sensitive and run in
            // order i3, i5, i7, so the first match wins. Any other CPU, or an Intel name with none
            // of these, counts as NoneIntel.
            if (SystemInfo.processorType.IndexOf("Intel", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                if (SystemInfo.processorType.Contains("i3"))
                {
                    return ProcessorType.Intel_i3;
                }
                if (SystemInfo.processorType.Contains("i5"))
                {
                    return ProcessorType.Intel_i5;
                }
                if (SystemInfo.processorType.Contains("i7"))
                {
                    return ProcessorType.Intel_i7;
                }
            }

            return ProcessorType.NoneIntel;
        }
    }

    public override void StartMe()
    {
        SetQuality(CurrentProcessorType);
    }

    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizefactor)
    {
    }

    public void SetQuality(ProcessorType processorType)
    {
        // The enum's integer value (0 to 3) is used directly as the quality-level index, so this
        // depends on the project's quality levels being in that order.
        QualitySettings.SetQualityLevel((int)processorType);

        // Indexing QualitySettings.names throws IndexOutOfRangeException if the project defines
        // fewer than four quality levels.
        print(String.Format("Set qualtiy to {0}", QualitySettings.names[(int)processorType]));

        switch (processorType)
        {
            case (ProcessorType.NoneIntel):
                EnvCrowd.numberOfCharactersDivider = 5;
                EnvBehaviour.numberOfCharactersAnimatedDivider = 4;
                break;

            case (ProcessorType.Intel_i3):
                EnvCrowd.numberOfCharactersDivider = 5;
                EnvBehaviour.numberOfCharactersAnimatedDivider = 4;
                break;

            case (ProcessorType.Intel_i5):
                EnvCrowd.numberOfCharactersDivider = 4;
                EnvBehaviour.numberOfCharactersAnimatedDivider = 3;
                break;

            // Only this case sets both dividers to 1; the other three cases use larger values.
            case (ProcessorType.Intel_i7):
                EnvCrowd.numberOfCharactersDivider = 1;
                EnvBehaviour.numberOfCharactersAnimatedDivider = 1;
                break;
        }
    }
}
