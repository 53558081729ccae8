// Stand-in for the NGUI label: it keeps its text.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}
