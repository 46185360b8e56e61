/*
 * A ScriptableObject asset holding an array of UIItemInfo entries. Entries are looked up by array
 * index or by a linear search on ID, and the array grows by one entry per add.
 */
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class UIItemDatabase : ScriptableObject
    {
        public UIItemInfo[] items;

        // Get uisitem by index
        public UIItemInfo Get(int index)
        {
            // Indexes the array directly; an index outside 0 to items.Length - 1 throws.
            return items[index];
        }

        // Get uisitem by ID
        public UIItemInfo GetByID(int ID)
        {
            // Returns the first entry with a matching ID, or null when none matches.
            for (int i = 0; i < items.Length; i++)
            {
                if (items[i].ID == ID)
                {
                    return items[i];
                }
            }
            return null;
        }

        // Add a uisitem
        public void Add(UIItemInfo item)
        {
            // Allocates a new array one longer and copies into it, so each add costs a full copy.
            // items must already be non-null.
            int length = items.Length;
            UIItemInfo[] NewDB = new UIItemInfo[length + 1];
            items.CopyTo(NewDB, 0);
            NewDB[length] = item; // Add uisitem
            items = NewDB;
        }
    }
}
