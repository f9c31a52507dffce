// Stand-in for Mosframe's DynamicScrollView: one row per item cloned from the row template under the content,
// each row's IDynamicScrollViewItem components told their index; no scrolling or row recycling here.
using System.Collections.Generic;
using UnityEngine;

namespace Mosframe
{
    public interface IDynamicScrollViewItem
    {
        void onUpdateItem(int index);
    }

    public class DynamicScrollView : MonoBehaviour
    {
        /// <summary>The row template (kept inactive); rows go beside it.</summary>
        public Transform itemPrototype;
        [SerializeField] int itemCount;
        bool dirty;
        readonly List<GameObject> rows = new List<GameObject>();

        /// <summary>Rows are (re)made at once when the view is active, else when it next updates.</summary>
        public int totalItemCount
        {
            get { return itemCount; }
            set { itemCount = value; dirty = true; if (isActiveAndEnabled) Refresh(); }
        }

        void Update()
        {
            if (dirty) Refresh();
        }

        void Refresh()
        {
            dirty = false;
            itemPrototype.gameObject.SetActive(false);
            while (rows.Count < itemCount)
                rows.Add(Instantiate(itemPrototype.gameObject, itemPrototype.parent));
            for (int i = 0; i < rows.Count; i++)
            {
                rows[i].SetActive(i < itemCount);
                if (i < itemCount)
                    foreach (var item in rows[i].GetComponents<IDynamicScrollViewItem>()) item.onUpdateItem(i);
            }
        }
    }
}
