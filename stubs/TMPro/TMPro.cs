// Stand-in for TextMeshPro (TMPro): text, input field and dropdown components holding their values.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        [System.Serializable]
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options = new List<OptionData>();
        [SerializeField] int m_Value;
        /// <summary>
        /// Setting value raises no onValueChanged here, unlike TextMeshPro.
        /// </summary>
        public int value { get => m_Value; set => m_Value = Mathf.Clamp(value, 0, options.Count - 1); }
        public void ClearOptions() { options.Clear(); m_Value = 0; }
        public void AddOptions(List<string> optionList) => optionList.ForEach(o => options.Add(new OptionData(o)));
    }
}
