/*
 * On Awake, fills the sibling TextMesh with what Language.Get returns for keyValue; a null key
 * only logs an error and leaves the text as is.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class LocalizedTextMesh : MonoBehaviour {
    public string keyValue;
    public void Awake() {
        LocalizeTextMesh(keyValue);
    }

    public void LocalizeTextMesh(string keyValue) {
        if (keyValue == null){
            Debug.LogError("Please set the KeyValue that should be used for this TextMesh ("+name+")");
            return;
        }
        TextMesh labelText = gameObject.GetComponent<TextMesh>();
        labelText.text = Language.Get(keyValue);
    }
}
