// Stand-in for the Facebook SDK's example menu base: draws through IMGUI and keeps the last result.
using UnityEngine;

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        public string LastResponse = string.Empty;

        protected abstract void GetGui();

        /// <summary>
        /// Only calls GetGui; the SDK's example base draws more around it.
        /// </summary>
        protected void OnGUI() { GetGui(); }

        protected bool Button(string label) => GUILayout.Button(label);

        protected void LabelAndTextField(string label, ref string text)
        {
            GUILayout.Label(label);
            text = GUILayout.TextField(text);
        }

        protected void HandleResult(IResult result)
        {
            if (result == null)
                LastResponse = "Null Response";
            else if (!string.IsNullOrEmpty(result.Error))
                LastResponse = "Error Response:\n" + result.Error + "\n" + result.RawResult;
            else if (result.Cancelled)
                LastResponse = "Cancelled Response:\n" + result.RawResult;
            else
                LastResponse = "Success Response:\n" + result.RawResult;
            Debug.Log(LastResponse);
        }
    }
}
