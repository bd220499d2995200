/*
 * Layout sizing mode, choosing between expanding and a fixed size.
 */
namespace FullInspector.LayoutToolkit {
    public enum fiExpandMode {
       Expand,
       Fixed
    }
}
