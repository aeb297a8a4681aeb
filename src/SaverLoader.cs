/*
 * Owns the four save slots and wraps PlayerPrefs with a reversible text encoding. StartMe
 * instantiates one slot prefab per slot, parents it to this object and loads it. SelectSlot
 * records which slot is current and activates it. Values are stored as Base64 text of their UTF-8
 * bytes, with the characters before any '=' padding reversed; reading applies the same reversal
 * and decodes.
 */
using UnityEngine;
using System;

public class SaverLoader : Singleton<SaverLoader>
{
    private SaveSlot.SaveSlots selectedSlot;
    public SaveSlot SelectedSlot
    {
        get
        {
            // The enum's integer value is used as the array index, so each SaveSlots value must
            // map to 0 to 3. This also reads slots, so it throws before StartMe has filled the
            // array.
            return slots[(int)selectedSlot];
        }
    }

    private SaveSlot[] slots;
    public SaveSlot[] AllSlots
    {
        get
        {
            return slots;
        }
    }

    public SaveSlot saveSlotPrefab;

    public string Configuration
    {
        get
        {
            // Returning null, rather than decoding an empty string, lets callers tell that no
            // configuration has been stored yet.
            if (PlayerPrefs.HasKey("ApplicationConfiguration"))
            {
                return GetString("ApplicationConfiguration");
            }
            else
            {
                return null;
            }
        }
        set
        {
            SetString("ApplicationConfiguration", value);
        }
    }

    public void SelectSlot(SaveSlot.SaveSlots slot)
    {
        selectedSlot = slot;
        slots[(int)slot].Activate();
    }

    public override void StartMe()
    {
        // The slot order in this array is the order the index in SelectedSlot relies on.
        slots = new SaveSlot[4];

        slots[0] = (SaveSlot)Instantiate(saveSlotPrefab);
        slots[0].transform.parent = this.transform;
        slots[0].Load(SaveSlot.SaveSlots.Slot_1);

        slots[1] = (SaveSlot)Instantiate(saveSlotPrefab);
        slots[1].transform.parent = this.transform;
        slots[1].Load(SaveSlot.SaveSlots.Slot_2);

        slots[2] = (SaveSlot)Instantiate(saveSlotPrefab);
        slots[2].transform.parent = this.transform;
        slots[2].Load(SaveSlot.SaveSlots.Slot_3);

        slots[3] = (SaveSlot)Instantiate(saveSlotPrefab);
        slots[3].transform.parent = this.transform;
        slots[3].Load(SaveSlot.SaveSlots.Slot_4);
    }

    private string Encoded(string toEncode)
    {
        byte[] encryted = System.Text.Encoding.UTF8.GetBytes(toEncode);
        string returnValue = System.Convert.ToBase64String(encryted);
        if (returnValue.Length > 0)
        {
            // For example, "ab" becomes "YWI=", and reversing the part before the padding gives
            // "IWY=". An empty input stays empty.
            returnValue = transformString(returnValue);
        }
        return returnValue;
    }
    private string Encoded(int toEncode)
    {
        string stringedInt = toEncode.ToString();
        string returnValue = Encoded(stringedInt);
        return returnValue;
    }
    private string DecodedString(string toDecode)
    {
        if (toDecode.Length > 0)
        {
            // The reversal is its own inverse, so running it again gets back the original Base64
            // text.
            toDecode = transformString(toDecode);
        }

        // A stored value that was not written by SetString or SetInt throws FormatException here.
        byte[] unencrypted = System.Convert.FromBase64String(toDecode);
        string returnValue = System.Text.Encoding.UTF8.GetString(unencrypted);
        return returnValue;
    }
    private int DecodedInteger(string toDecode)
    {
        if (toDecode.Length > 0)
        {
            toDecode = transformString(toDecode);
        }

        byte[] unencrypted = System.Convert.FromBase64String(toDecode);
        string resultString = System.Text.Encoding.UTF8.GetString(unencrypted);
        // An empty stored value decodes to an empty string, which Convert.ToInt32 rejects with
        // FormatException, so GetInt needs the key to have been written with SetInt.
        int returnValue = System.Convert.ToInt32(resultString);
        return returnValue;
    }

    public string GetString(string key)
    {
        return DecodedString(PlayerPrefs.GetString(key));
    }
    public string GetString(string key, string defaultValue)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return GetString(key);
        }
        // A missing key returns defaultValue as it is, without decoding it.
        return PlayerPrefs.GetString(key, defaultValue);
    }
    public int GetInt(string key)
    {
        return DecodedInteger(PlayerPrefs.GetString(key));
    }
    public void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, Encoded(value));
    }
    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetString(key, Encoded(value));
    }

    private string transformString(string toTransform)
    {
        string[] split = toTransform.Split('=');
        string stringToReverse = toTransform;
        string fillerToAdd = string.Empty;
        if (toTransform.Contains("="))
        {
            // Only the part before the first '=' is reversed; everything from that '=' on, which
            // is the Base64 padding, stays at the end in its place.
            stringToReverse = toTransform.Substring(0, toTransform.IndexOf('='));
            fillerToAdd = toTransform.Substring(toTransform.IndexOf('='), toTransform.Length - toTransform.IndexOf('='));
        }
        char[] charArray = stringToReverse.ToCharArray();
        Array.Reverse(charArray);
        string returnValue = new string(charArray) + fillerToAdd;
        return returnValue;
    }
    public override void UpdateMe()
    {
    }

    public override void RenderMe(float sizeFactor)
    {
    }
}
