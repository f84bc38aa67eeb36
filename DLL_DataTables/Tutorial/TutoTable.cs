/*
 * Lists tutorial popups keyed by tuto_step, instep and popup_step, the same three fields that
 * SNotice_Tutorial_PopUp carries.
 */
using System.Collections.Generic;

namespace DLL_DataTables.Tutorial
{
    public class TutorialPopUp
    {
        public int tuto_step;
        public int instep;
        public int popup_step;
        public string title;
        public string desc;
        public string image;
        public string focus_gameobject;
    }

    public class TutoTable
    {
        public List<TutorialPopUp> popup_list;
    }
}
