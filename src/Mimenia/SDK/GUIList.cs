using System.Collections.Generic;
using UnityEngine;

namespace Mimenia.SDK
{
    /// <summary>
    /// A list whose elements are made from Template when first asked for.
    /// </summary>
    public class GUIList : MonoBehaviour
    {
        public GUIItem Template;
        readonly List<GUIItem> elements = new List<GUIItem>();

        public GUIItem getElement(int _index)
        {
            while (elements.Count <= _index)
            {
                elements.Add(Instantiate(Template, transform));
            }
            elements[_index].gameObject.SetActive(true);
            return elements[_index];
        }

        /// <summary>
        /// Hides the elements from _from on.
        /// </summary>
        public void Clear(int _from)
        {
            for (int i = _from; i < elements.Count; i++)
            {
                elements[i].gameObject.SetActive(false);
            }
        }
    }
}
