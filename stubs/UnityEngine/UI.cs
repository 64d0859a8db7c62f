// Stands in for Unity's UI (UnityEngine.UI), which can't be had here: the text of labels and input fields.
namespace UnityEngine.UI;

public class Text : Behaviour
{
    public string text = "";
}

public class InputField : Behaviour
{
    public Text textComponent;
    string typed = "";

    public string text
    {
        get => typed;
        set
        {
            typed = value;
            if (textComponent != null)
            {
                textComponent.text = value;
            }
        }
    }
}
