using System;

namespace Sellaren
{
    /// <summary>
    /// A menu action stored as the integer value of the menu's own MenuAction enum (the type its
    /// IMenuActionDefiner names). Each menu casts its enum values to and from this type.
    /// </summary>
    [Serializable]
    public struct MenuActionType
    {
        public int value;

        public MenuActionType(int value)
        {
            this.value = value;
        }

        public static explicit operator int(MenuActionType actionType)
        {
            return actionType.value;
        }

        /// <summary>
        /// Any int-based enum, for example (MenuActionType)MenuAction.Pause.
        /// </summary>
        public static explicit operator MenuActionType(Enum action)
        {
            return new MenuActionType(Convert.ToInt32(action));
        }

        /// <summary>
        /// Lets (MenuAction)actionType unbox straight to the menu's enum: a boxed int-based enum
        /// unboxes to any other int-based enum of the same value.
        /// </summary>
        public static explicit operator Enum(MenuActionType actionType)
        {
            return (Index)actionType.value;
        }

        public static bool operator ==(MenuActionType a, MenuActionType b)
        {
            return a.value == b.value;
        }

        public static bool operator !=(MenuActionType a, MenuActionType b)
        {
            return a.value != b.value;
        }

        public override bool Equals(object obj)
        {
            return obj is MenuActionType && ((MenuActionType)obj).value == value;
        }

        public override int GetHashCode()
        {
            return value;
        }

        public override string ToString()
        {
            return value.ToString();
        }

        private enum Index
        {
        }
    }
}
