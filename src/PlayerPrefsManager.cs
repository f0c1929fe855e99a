/*
 * Stores booleans in PlayerPrefs as ints, 1 for true and 0 for false. Reading treats any nonzero
 * value as true and a missing key as initValue. This is the opposite of AudioManage's 0-means-on
 * encoding.
 */
using UnityEngine;

public  class PlayerPrefsManager
{
    public static bool PlayerPrefsGetBool(string name,bool initValue)
    {
        if (PlayerPrefs.HasKey(name))
        {
            if (PlayerPrefs.GetInt(name) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            return initValue;
        }
    }

    public static void PlayerPrefsSetBool(string name, bool value)
    {
        if (value)
        {
            PlayerPrefs.SetInt(name, 1);
        }
        else
        {
            PlayerPrefs.SetInt(name, 0);
        }
    }
}
