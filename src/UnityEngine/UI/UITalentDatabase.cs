/*
 * A ScriptableObject asset holding UITalentInfo entries, fetched by array index or by a linear
 * search on ID.
 */
using UnityEngine;

namespace UnityEngine.UI
{
    public class UITalentDatabase : ScriptableObject
    {
        public UITalentInfo[] talents;

        // Get talent by index
        public UITalentInfo Get(int index)
        {
            return talents[index];
        }

        // Get talent by ID
        public UITalentInfo GetByID(int ID)
        {
            // Returns the first talent with a matching ID, or null when none matches.
            for(int i = 0; i < talents.Length; i++)
            {
                if(talents[i].ID == ID)
                {
                    return talents[i];
                }
            }
            return null;
        }
    }
}
