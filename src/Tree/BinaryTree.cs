/*
 * Holds a linked binary tree of int-keyed nodes whose shape the caller builds: the constructor
 * creates the root, and insertLeft or insertRight attach a child under a given parent. find,
 * minNode and maxNode each walk one path, so they rely on keys being ordered as a search tree,
 * which the insert methods do not check. traverse fills a caller's list recursively, and BFS and
 * DFS hand each node to a callback. delete finds its target through DFS and then splices it out
 * according to its child count.
 */
using System;
using System.Collections.Generic;

namespace Tree
{
    public class BinaryTree<T1>
    {
        public BNode<T1> root;

        /// <summary>
        /// The root starts at depth 0 with no parent and isLeftChild false.
        /// </summary>
        public BinaryTree(int key, T1 value)
        {
            BNode<T1> rt = new BNode<T1>();
            rt.key = key;
            rt.data = value;
            rt.deep = 0;
            rt.isLeftChild = false;
            root = rt;
        }

        /// <summary>
        /// Follows right links to the end; an empty tree gives null because last starts as root.
        /// </summary>
        public BNode<T1> maxNode()
        {
            BNode<T1> current = root;
            BNode<T1> last = root;
            while (current != null)
            {
                last = current;
                current = current.rightchild;
            }
            return last;
        }

        public BNode<T1> minNode()
        {
            BNode<T1> current = root;
            BNode<T1> last = root;
            while (current != null)
            {
                last = current;
                current = current.leftchild;
            }
            return last;
        }

        //按关键字查找节点 O(log2N)
        public BNode<T1> find(int key)
        {
            // An empty tree gives null. A searched key smaller than the node key sends the search
            // to the left child, otherwise to the right.
            BNode<T1> current = root;
            // Example: with 50, left 30 and right 70, searching 60 goes right to 70 and then left
            // to null, which returns null at once.
            while (current != null && current.key != key)
            {
                if (key < current.key)
                {
                    current = current.leftchild;
                }
                else
                {
                    current = current.rightchild;
                }
                if (current == null) return null;
            }
            return current;
        }

        /// <summary>
        /// 遍历二叉搜索树
        /// 升序：左中右 0
        /// 中序：中左右 1
        /// 降序：右中左 2
        /// </summary>
        /// <param name="traverseType"></param>
        public void traverse(int traverseType, List<T1> A)
        {
            // Appends to A without clearing it. 0 gives left, node, right; 1 gives each node
            // before its left and then its right subtree; 2 and any other value give right, node,
            // left, which is descending key order in an ordered tree.
            switch (traverseType)
            {
                case 0: ascOrder(this.root, A); break;
                case 1: centreOrder(this.root, A); break;
                case 2: descOrder(this.root, A); break;
                default: descOrder(this.root, A); break;
            }
        }

        private void ascOrder(BNode<T1> localroot, List<T1> A)
        {
            if (localroot != null)
            {
                ascOrder(localroot.leftchild, A);
                A.Add(localroot.data);
                ascOrder(localroot.rightchild, A);
            }
        }

        private void descOrder(BNode<T1> localroot, List<T1> A)
        {
            if (localroot != null)
            {
                descOrder(localroot.rightchild, A);
                A.Add(localroot.data);
                descOrder(localroot.leftchild, A);
            }
        }

        private void centreOrder(BNode<T1> localroot, List<T1> A)
        {
            if (localroot != null)
            {
                A.Add(localroot.data);
                centreOrder(localroot.leftchild, A);
                centreOrder(localroot.rightchild, A);
            }
        }

        /// <summary>
        /// 广度优先遍历
        /// </summary>
        /// <param name="action"></param>
        public void BFS(Action<BNode<T1>> action)
        {
            // The queue yields nodes level by level, left before right; root is enqueued
            // unchecked, so the tree must not be empty.
            Queue<BNode<T1>> Q = new Queue<BNode<T1>>();
            Q.Enqueue(root);
            BNode<T1> cur;
            while (Q.Count != 0)
            {
                cur = Q.Dequeue();
                action?.Invoke(cur);
                if (cur.leftchild != null) Q.Enqueue(cur.leftchild);
                if (cur.rightchild != null) Q.Enqueue(cur.rightchild);
            }
        }

        /// <summary>
        /// The left child is pushed before the right, so the right one pops first: root 1 with left
        /// 2 and right 3 is visited 1, 3, 2. Like BFS it needs a non-empty tree, and action may be
        /// null.
        /// </summary>
        public void DFS(Action<BinaryTree<T1>, BNode<T1>> action)
        {
            Stack<BNode<T1>> S = new Stack<BNode<T1>>();
            S.Push(root);
            BNode<T1> cur;
            while (S.Count != 0)
            {
                cur = S.Pop();
                action?.Invoke(this, cur);
                if (cur.leftchild != null) S.Push(cur.leftchild);
                if (cur.rightchild != null) S.Push(cur.rightchild);
            }
        }
        /// <summary>
        /// 插入左节点
        /// </summary>
        /// <param name="key"></param>
        /// <param name="parent"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public BNode<T1> insertLeft(int key, BNode<T1> parent, T1 value)
        {
            // A null parent attaches nothing and yields null.
            if (parent == null) return null;

            BNode<T1> node = new BNode<T1>();
            node.key = key;
            node.data = value;
            node.deep = parent.deep + 1;
            node.isLeftChild = true;

            // An existing left child is overwritten, dropping its whole subtree.
            parent.leftchild = node;
            node.parent = parent;
            return node;
        }

        /// <summary>
        /// Mirror of insertLeft on the right link, with isLeftChild false.
        /// </summary>
        public BNode<T1> insertRight(int key, BNode<T1> parent, T1 value)
        {
            if (parent == null) return null;

            BNode<T1> node = new BNode<T1>();
            node.key = key;
            node.data = value;
            node.deep = parent.deep + 1;
            node.isLeftChild = false;

            parent.rightchild = node;
            node.parent = parent;
            return node;
        }

        /// <summary>
        /// Scans every node through DFS instead of using key order, so it also works on unordered
        /// trees; with duplicate keys the last node visited wins. The child count then picks the
        /// splice routine.
        /// </summary>
        public bool delete(int key)
        {
            BNode<T1> current = null;
            DFS((tree, node) =>
            {
                if (node.key == key) current = node;
            });
            if (current == null) return false;

            if (current.leftchild == null && current.rightchild == null)
                return deleteNoChild(current, current.isLeftChild);
            else if (current.leftchild != null && current.rightchild != null)
                return deleteTwoChild(current, current.isLeftChild);
            else
                return deleteOneChild(current, current.isLeftChild);
        }

        /// <summary>
        /// Detaches the matching node together with its whole subtree; a missing key or the root
        /// gives false.
        /// </summary>
        public bool deleteForce(int key)
        {
            BNode<T1> current = null;
            DFS((tree, node) =>
            {
                if (node.key == key) current = node;
            });
            if (current == null) return false;

            if (current == root) return false;
            if (current.isLeftChild)
                current.parent.leftchild = null;
            else
                current.parent.rightchild = null;

            return true;
        }
        /// <summary>
        /// 删除叶节点
        /// </summary>
        /// <param name="node"></param>
        /// <param name="isLeftChild"></param>
        /// <returns></returns>
        private bool deleteNoChild(BNode<T1> node, bool isLeftChild)
        {
            if (node == root)
            {
                root = null;
                return true;
            }

            if (isLeftChild)
                node.parent.leftchild = null;
            else
                node.parent.rightchild = null;

            return true;
        }

        /// <summary>
        /// Lifts the single child into the node's place: the parent's link on the same side points
        /// to it, and it takes the node's parent and side flag. At the root it becomes the new
        /// root.
        /// </summary>
        private bool deleteOneChild(BNode<T1> node, bool isLeftChild)
        {
            if (node.leftchild == null)
            {
                if (node == root)
                {
                    root = node.rightchild;
                    root.parent = null;
                    return true;
                }

                if (isLeftChild)
                    node.parent.leftchild = node.rightchild;
                else
                    node.parent.rightchild = node.rightchild;

                node.rightchild.parent = node.parent;
                node.rightchild.isLeftChild = isLeftChild;
            }
            else
            {
                if (node == root)
                {
                    root = node.leftchild;
                    root.parent = null;
                    return true;
                }

                if (isLeftChild)
                    node.parent.leftchild = node.leftchild;
                else
                    node.parent.rightchild = node.leftchild;

                node.leftchild.parent = node.parent;
                node.leftchild.isLeftChild = isLeftChild;
            }
            return true;
        }
        /// <summary>
        /// The successor from getSuccessor takes the node's parent, side and left subtree. It
        /// already holds the node's right subtree unless it was that right child itself.
        /// </summary>
        private bool deleteTwoChild(BNode<T1> node, bool isLeftChild)
        {
            BNode<T1> successor = getSuccessor(node);
            successor.parent = node.parent;
            successor.isLeftChild = isLeftChild;
            if (node == root)
            {
                successor.leftchild = root.leftchild;
                successor.parent = null;
                root = successor;
            }
            else if (isLeftChild)
                node.parent.leftchild = successor;
            else
                node.parent.rightchild = successor;

            successor.leftchild = node.leftchild;
            node.leftchild.parent = successor;

            return true;
        }

        /// <summary>
        /// Returns the leftmost node of the right subtree and unlinks it first. Example: for 50
        /// whose right child 70 has left child 60, and 60 has right child 65, it picks 60; 70's
        /// left becomes 65 and 60's right becomes 70. A right child with no left child is returned
        /// as is.
        /// </summary>
        private BNode<T1> getSuccessor(BNode<T1> delNode)
        {
            BNode<T1> successor = delNode;
            BNode<T1> current = delNode.rightchild;

            while (current != null)
            {
                successor = current;
                current = current.leftchild;
            }

            if (successor != delNode.rightchild)
            {
                successor.parent.leftchild = successor.rightchild;
                if (successor.rightchild != null) successor.rightchild.parent = successor.parent;
                if (successor.rightchild != null) successor.rightchild.isLeftChild = true;
                successor.rightchild = delNode.rightchild;
                delNode.rightchild.parent = successor;
            }

            return successor;
        }

        /// <summary>
        /// destroy changes no links, so resetting root is what detaches the nodes.
        /// </summary>
        public void clear()
        {
            destroy(this.root);
            this.root = null;
        }

        public void destroy(BNode<T1> localtree)
        {
            if (localtree == null) return;
            if (localtree.leftchild != null)
                destroy(localtree.leftchild);
            if (localtree.rightchild != null)
                destroy(localtree.rightchild);
            localtree = null;
        }
    }
}
