/*
 * Holds one egg's id and texts plus two flags; Reset clears isTrigger and isActive but keeps the
 * id and texts.
 */
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project
{
    public class Egg
    {
        public int id;
        public bool isTrigger;
        public bool isActive;
        public string title;
        public string prompt;
        public string content;

        public void Reset()
        {
            this.isTrigger = false;
            this.isActive = false;
        }
    }
}
