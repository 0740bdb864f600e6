/*
 * Gives each MonoBehaviour subclass a static accessor that searches the scene while nothing is
 * cached and then keeps the found instance.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;
    private static bool wasUsed = false;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if (instance == null) Debug.LogError("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
                wasUsed = true;
            }
            return instance;
        }
    }

    public static bool IsNull
    {
        get
        {
            // Forces one lookup if Instance was never read; after that, IsNull only tests the
            // cached field.
            if(!wasUsed) { var dummy = Instance; }
            return instance == null;
        }
    }
}
