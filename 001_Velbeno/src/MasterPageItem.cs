/*
 * Holds one menu entry: its display text, its icon file, and the page type to open.
 */
using System;

namespace Velbeno
{
    public class MasterPageItem
    {
        public String Title { get; set; }

        public String IconSource { get; set; }

        public Type TargetType { get; set; }
    }
}
