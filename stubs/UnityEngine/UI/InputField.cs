// Stand-in for UnityEngine.UI.InputField: a Selectable; nothing is typed into it.
namespace UnityEngine.UI
{
    public class InputField : Selectable { }
}
