/*
 * Node for BinaryTree holding an int key, payload, depth, side flag and parent/child links.
 */
namespace Tree
{
    //二叉树节点
    public class BNode<T1>
    {
        public int key;
        public T1 data;

        public int deep;
        public bool isLeftChild;

        public BNode<T1> parent;
        public BNode<T1> leftchild;
        public BNode<T1> rightchild;
    }
}
