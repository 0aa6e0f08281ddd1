/*
 * Declares a contract for objects that can be selected and unselected.
 */
namespace Assets._Scripts.All.Abstract.Interfaces
{
    public interface ISelectable
    {
        void Select();

        void UnSelect();
    }
}
