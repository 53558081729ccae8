// Stand-in for the NGUI label, which keeps its text; and the namespace UnityEngine.UI, which the
// scripts import and don't use.
namespace UnityEngine.UI { }

public class UILabel : UnityEngine.MonoBehaviour
{
    public string text = "";
}
