/*
 * Callback signature for a checkbox click, giving the column index and state.
 */
namespace Zalviria.Win.Core.Controls
{
    public delegate void CheckBoxClickedHandler(int columnIndex, bool state);
}
