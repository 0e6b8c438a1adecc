// Stand-in for TextMeshPro (TMPro.TMP_Text): the text a script writes is kept, nothing is drawn.
namespace TMPro
{
    public partial class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
