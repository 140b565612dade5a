/*
 * Holder for four integer insets; the constructor takes them in top, left, bottom, right order.
 */
namespace UniLib {
    public class UIEdgeInsets {
        public int top;
        public int left;
        public int bottom;
        public int right;

        public UIEdgeInsets(int top, int left, int bottom, int right) {
            this.top = top;
            this.left = left;
            this.bottom = bottom;
            this.right = right;
        }
    }
}
