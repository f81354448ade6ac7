/*
 * Red-black tree node with an int key, payload, parent and child links; color true means black and
 * false means red.
 */
namespace Tree
{
    //红黑树节点
    public class RBNode<T1>
    {
        public int key;
        public bool color;
        public T1 data;

        public RBNode<T1> parent;
        public RBNode<T1> leftchild;
        public RBNode<T1> rightchild;
        public RBNode(int _key, bool _color, T1 _data)
        {
            key = _key; color = _color; data = _data;
        }
    }
}
