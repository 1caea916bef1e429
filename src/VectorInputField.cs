/*
 * Reads the two input fields as the x and y of a Vector2, and lets callers set either field's raw
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class VectorInputField : MonoBehaviour {
    public InputField leftInputField;
    public InputField rightInputField;

    public Vector2 GetValues() {
        try{
            float.Parse(leftInputField.text);
        }
        catch{
        }
        try{
            float.Parse(rightInputField.text);
        }
        catch{
        }
        // float.Parse throws on empty or non-numeric text, so callers get an exception rather than
        // a default value.
        return new Vector2(float.Parse(leftInputField.text), float.Parse(rightInputField.text));
    }

    public void SetLeftValue(string left) {
        leftInputField.text = left;
    }

    public void SetRightValue(string right) {
        rightInputField.text = right;
    }
}
