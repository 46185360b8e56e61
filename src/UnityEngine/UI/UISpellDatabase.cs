/*
 * A ScriptableObject asset holding UISpellInfo entries, fetched by array index or by a linear
 * search on ID.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public class UISpellDatabase : ScriptableObject
    {
        public UISpellInfo[] spells;

        // Get item by index
        public UISpellInfo Get(int index)
        {
            return spells[index];
        }

        // Get item by ID
        public UISpellInfo GetByID(int ID)
        {
            // Returns the first spell with a matching ID, or null when none matches.
            for (int i = 0; i < spells.Length; i++)
            {
                if (spells[i].ID == ID)
                {
                    return spells[i];
                }
            }
            return null;
        }
    }
}
