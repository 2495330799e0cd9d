/*
 * Holds two independent boolean flags, IsConfirmed and IsChecked, each false until assigned.
 */
namespace BELDATIX.Controls.Dialogs
{
    public class DialogResults
    {
        public bool IsConfirmed
        {
            get;
            set;
        }

        public bool IsChecked
        {
            get;
            set;
        }
    }
}
