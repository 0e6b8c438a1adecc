// Stand-in for TextMeshPro (TMPro): the namespace the scripts import; the UI issue fills in TMP_Text.
namespace TMPro
{
    // A namespace with no type is not emitted, so this empty part keeps `using TMPro;` resolvable.
    public partial class TMP_Text
    {
    }
}
