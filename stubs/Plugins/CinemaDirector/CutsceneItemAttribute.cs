// Stand-in for CinemaDirector's CutsceneItemAttribute: the menu category, label and genre a cutscene item is listed under.
using System;

namespace CinemaDirector
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CutsceneItemAttribute : Attribute
    {
        private readonly string m_category;
        private readonly string m_label;
        private readonly CutsceneItemGenre m_genre;

        public CutsceneItemAttribute(string category, string label, CutsceneItemGenre genre)
        {
            m_category = category;
            m_label = label;
            m_genre = genre;
        }
    }
}
