/*
 * A serializable class whose only data is one public integer ID.
 */
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public class UISpellInfo
    {
        public int ID;
    }
}
