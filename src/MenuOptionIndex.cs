using System;

namespace Sellaren
{
    /// <summary>
    /// Position of an option in its menu's options list; Invalid (-1) means no option.
    /// </summary>
    [Serializable]
    public struct MenuOptionIndex
    {
        public static readonly MenuOptionIndex Invalid = new MenuOptionIndex(-1);

        public int value;

        public MenuOptionIndex(int value)
        {
            this.value = value;
        }

        public bool IsValid()
        {
            return value != Invalid.value;
        }

        public static implicit operator int(MenuOptionIndex index)
        {
            return index.value;
        }

        public override string ToString()
        {
            return value.ToString();
        }
    }
}
