using UnityEngine;

/// <summary>A pickup: IsEat says yes once, so that one touch gives one pickup.</summary>
public class Item : MonoBehaviour
{
    private bool isEat;

    public bool IsEat()
    {
        if (isEat)
        {
            return false;
        }
        isEat = true;
        return true;
    }
}
