/*
 * Keeps a red-black search tree keyed by int, where color true means black. insert descends like a
 * plain search tree, sending equal keys right, attaches a red node and calls insertFix, which
 * recolors and rotates upward and then blackens the root. remove unlinks the node, or its in-order
 * successor when the node has two children, and calls removeFix whenever a black node left its
 * spot. Both fixes use leftRotate and rightRotate, which also update root when the pivot was the
 * root.
 */
using System.Collections.Generic;

namespace Tree
{
    //红黑二叉树
    public class RBTree<T1>
    {
        private RBNode<T1> root;

        public RBTree()
        {
            root = null;
        }

        /// <summary>
        /// Last node on the rightmost path, which holds the largest key; null for an empty tree.
        /// </summary>
        public RBNode<T1> maxNode()
        {
            RBNode<T1> current = root;
            RBNode<T1> last = root;
            while (current != null)
            {
                last = current;
                current = current.rightchild;
            }
            return last;
        }

        //最小节点
        public RBNode<T1> minNode()
        {
            RBNode<T1> current = root;
            RBNode<T1> last = root;
            while (current != null)
            {
                last = current;
                current = current.leftchild;
            }
            return last;
        }

        //按关键字查找节点 O(log2N)
        public RBNode<T1> find(int key)
        {
            // An empty tree gives null. Smaller keys go left. With duplicate keys, the first match
            // on the path is returned.
            RBNode<T1> current = root;
            // Example: with root 40 and right child 60, searching 50 goes right to 60, then left
            // to null.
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
        /// 遍历红黑二叉树
        /// 升序：左中右 0
        /// 中序：中左右 1
        /// 降序：右中左 2
        /// </summary>
        /// <param name="traverseType"></param>
        public void traverse(int traverseType, List<T1> A)
        {
            // Appends to A without clearing it: 0 yields ascending keys, 1 each node before its
            // left and then right subtree, and 2 and any other value descending keys.
            switch (traverseType)
            {
                case 0: ascOrder(this.root, A); break;
                case 1: centreOrder(this.root, A); break;
                case 2: descOrder(this.root, A); break;
                default: descOrder(this.root, A); break;
            }
        }

        private void ascOrder(RBNode<T1> localroot, List<T1> A)
        {
            if (localroot != null)
            {
                ascOrder(localroot.leftchild, A);
                A.Add(localroot.data);
                ascOrder(localroot.rightchild, A);
            }
        }

        private void descOrder(RBNode<T1> localroot, List<T1> A)
        {
            if (localroot != null)
            {
                descOrder(localroot.rightchild, A);
                A.Add(localroot.data);
                descOrder(localroot.leftchild, A);
            }
        }

        private void centreOrder(RBNode<T1> localroot, List<T1> A)
        {
            if (localroot != null)
            {
                A.Add(localroot.data);
                centreOrder(localroot.leftchild, A);
                centreOrder(localroot.rightchild, A);
            }
        }

        //红黑树左旋
        private void leftRotate(RBNode<T1> node)
        {
            // Needs a right child. That child rises into node's place and node becomes its left
            // child, taking over the child's old left subtree. Example: 10 with right child 20,
            // where 20 has left 15, ends as 20 over left 10, and 15 becomes 10's right.
            RBNode<T1> rightnode = node.rightchild;
            node.rightchild = rightnode.leftchild;

            if (rightnode.leftchild != null)
                rightnode.leftchild.parent = node;

            rightnode.parent = node.parent;

            if (rightnode.parent == null)
                root = rightnode;
            else
            {
                if (node == node.parent.leftchild)
                    node.parent.leftchild = rightnode;
                else
                    node.parent.rightchild = rightnode;
            }

            rightnode.leftchild = node;
            node.parent = rightnode;
        }

        /// <summary>
        /// Mirror of leftRotate: the left child rises, its right subtree moves under node as the
        /// left subtree, and node becomes its right child; node needs a left child.
        /// </summary>
        private void rightRotate(RBNode<T1> node)
        {
            RBNode<T1> left = node.leftchild;
            node.leftchild = left.rightchild;

            if (left.rightchild != null)
                left.rightchild.parent = node;

            left.parent = node.parent;

            if (node.parent == null)
                root = left;
            else
            {
                if (node == node.parent.leftchild)
                    node.parent.leftchild = left;
                else
                    node.parent.rightchild = left;
            }

            node.parent = left;
            left.rightchild = node;
        }

        /// <summary>
        /// Repairs a red node under a red parent. grand is read without a check, which relies on
        /// the root being black so that a red parent has a parent.
        /// </summary>
        private void insertFix(RBNode<T1> node)
        {
            RBNode<T1> parent = node.parent;
            for (; parent != null && parent.color == false; parent = node.parent)
            {
                RBNode<T1> grand = parent.parent;
                if (parent == grand.leftchild)
                {
                    //case 2
                    RBNode<T1> uncle = grand.rightchild;
                    // Red uncle: pushing black down from grand fixes this level, but grand turns
                    // red and may now sit under a red parent, so the loop restarts from grand.
                    if (uncle != null && uncle.color == false)
                    {
                        //color flip
                        uncle.color = true;
                        parent.color = true;
                        grand.color = false;
                        node = grand;
                        continue;
                    }
                    else
                    {
                        //case 3
                        if (node == parent.rightchild)
                        {
                            // The node is the inner grandchild; rotating parent makes it the outer
                            // one, and the swap keeps parent naming the upper of the two red
                            // nodes.
                            leftRotate(parent);

                            RBNode<T1> tmp = parent;
                            parent = node;
                            node = tmp;
                        }

                        // Black parent and red grand, then rotating grand lifts parent into
                        // grand's place; the subtree's top is now black, so the loop stops.
                        parent.color = true;
                        grand.color = false;

                        rightRotate(grand);
                    }
                }
                else//same as above but swap left and right,即与上面只做镜面对称处理
                {
                    RBNode<T1> uncle = grand.leftchild;
                    if (uncle != null && uncle.color == false)
                    {
                        uncle.color = true;
                        parent.color = true;
                        grand.color = false;
                        node = grand;
                        continue;
                    }
                    else
                    {
                        if (node == parent.leftchild)
                        {
                            rightRotate(parent);
                            RBNode<T1> tmp = parent;
                            parent = node;
                            node = tmp;
                        }
                        // Example: inserting 10, 20, 30 reaches here with 30 under red 20 and no
                        // uncle; 20 turns black and 10 red, and the rotation leaves 20 on top with
                        // children 10 and 30.
                        parent.color = true;
                        grand.color = false;
                        leftRotate(grand);
                    }
                }
            }
            root.color = true;
        }

        /// <summary>
        /// A new node starts red, so only the red-parent rule can break, and insertFix repairs
        /// that.
        /// </summary>
        public void insert(int key, T1 value)
        {
            RBNode<T1> current = root;
            RBNode<T1> insertnode = new RBNode<T1>(key, false, value);

            if (root == null)
            {
                insertnode.color = true;
                root = insertnode;
                return;
            }

            RBNode<T1> parent;

            while (current != null)
            {
                parent = current;
                // Keys equal to a node's key go right, so duplicates are stored rather than
                // rejected.
                if (insertnode.key < current.key)
                {
                    current = current.leftchild;
                    if (current == null)
                    {
                        parent.leftchild = insertnode;
                        insertnode.parent = parent;

                        insertFix(insertnode);//插入后的修正
                        return;
                    }
                }
                else
                {
                    current = current.rightchild;
                    if (current == null)
                    {
                        parent.rightchild = insertnode;
                        insertnode.parent = parent;

                        insertFix(insertnode);//插入后的修正
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// 执行真正的删除操作
        /// </summary>
        /// <param name="key"></param>
        public bool remove(int key)
        {
            // find returns the first match on the search path, so with duplicate keys that node is
            // removed.
            RBNode<T1> delnode = find(key);
            if (delnode == null) return false;

            //delnode没有子结点,直接删除即可,删除的是黑色节点时再修正
            if (delnode.leftchild == null && delnode.rightchild == null)
            {
                if (delnode == root)
                {
                    root = null;
                    return true;
                }

                if (delnode.parent.leftchild == delnode)
                    delnode.parent.leftchild = null;
                else
                    delnode.parent.rightchild = null;
                // Only a black leaf changes black counts; null stands for the empty spot, so
                // parent is passed separately.
                if (delnode.color == true)
                    removeFix(null, delnode.parent);

                return true;
            }

            //delnode 有两个子结点
            //1. 找到后继节点
            //2. 将delnode 和后继节点交换
            //修复颜色相同的问题
            //如果后继节点有右子树
            //同相同颜色的问题修复一样
            //如果后继节点没有右子树
            //则考虑删除后继节点，修正颜色问题
            if (delnode.leftchild != null && delnode.rightchild != null)
            {
                RBNode<T1> delnodeschild;
                RBNode<T1> parent;
                bool color;

                //1: delnode的后继节点
                RBNode<T1> successor = delnode;

                // Successor: the leftmost node of the right subtree, which has no left child.
                successor = successor.rightchild;
                while (successor.leftchild != null)
                {
                    successor = successor.leftchild;
                }
                //2:知道删除的删除节点后继谁了，就可以交换了
                if (delnode.parent != null)
                {
                    if (delnode == delnode.parent.leftchild)
                        delnode.parent.leftchild = successor;
                    else
                        delnode.parent.rightchild = successor;
                }
                else
                {
                    root = successor;
                }
                // The spot to repair is where the successor was: its right child, possibly null,
                // and that child's parent, both recorded before links change; color is the
                // successor's own color.
                delnodeschild = successor.rightchild;
                parent = successor.parent;
                color = successor.color;

                // A successor that is delnode's right child keeps its right subtree, and repair
                // starts under the successor itself. Otherwise its right child takes its place.
                // Example: removing 20 whose right child 30 has left child 25 moves 25 up, and
                // 30's left becomes 25's old right child.
                if (parent == delnode)
                {
                    parent = successor;
                }
                else
                {
                    if (delnodeschild != null)
                        delnodeschild.parent = parent;
                    parent.leftchild = delnodeschild;

                    successor.rightchild = delnode.rightchild;
                    delnode.rightchild.parent = successor;
                }

                successor.parent = delnode.parent;
                // The successor inherits delnode's color, so black counts above its old spot stay
                // the same; only its own removed color matters for the fix.
                successor.color = delnode.color;
                successor.leftchild = delnode.leftchild;

                delnode.leftchild.parent = successor;

                // Removing a red successor breaks no rule; a black one leaves the path through
                // delnodeschild one black short.
                if (color == true)
                {
                    removeFix(delnodeschild, parent);
                }

                delnode = null;
                return true;
            }

            //delnode没有左子树
            if (delnode.leftchild == null)
            {
                // A root with only a right child: that child becomes the black root.
                if (delnode == root)
                {
                    root = delnode.rightchild;
                    root.parent = null;
                    root.color = true;
                    return true;
                }

                if (delnode.parent.leftchild == delnode)
                    delnode.parent.leftchild = delnode.rightchild;
                else
                    delnode.parent.rightchild = delnode.rightchild;
                delnode.rightchild.parent = delnode.parent;//此处是rightchild下面有内容时多处理的
                //当child为红色时，直接转为黑色
                if (delnode.color == true)
                {
                    // The child takes delnode's place; removeFix leaves its loop at once when the
                    // child is red and just blackens it.
                    removeFix(delnode.rightchild, delnode.rightchild.parent);
                }
                delnode = null;
            }
            else//delnode没有右子树
            {
                // Mirror of the right-child branch above, lifting the left child instead.
                if (delnode == root)
                {
                    root = delnode.leftchild;
                    root.parent = null;
                    root.color = true;
                    return true;
                }

                if (delnode.parent.leftchild == delnode)
                    delnode.parent.leftchild = delnode.leftchild;
                else
                    delnode.parent.rightchild = delnode.leftchild;
                delnode.leftchild.parent = delnode.parent;//左子树为nil就会多处理
                if (delnode.color == true)
                {
                    removeFix(delnode.leftchild, delnode.leftchild.parent);
                }
                delnode = null;
            }
            return true;
        }

        /// <summary>
        /// 删除时的红黑树修正
        /// </summary>
        /// <param name="node"></param>
        /// <param name="parent"></param>
        private void removeFix(RBNode<T1> node, RBNode<T1> parent)
        {
            while ((node == null || node.color == true) && node != root)
            {
                // A null node matches whichever parent link is null, which tells the side of the
                // removed spot.
                if (parent.leftchild == node)
                {
                    RBNode<T1> brother = parent.rightchild;
                    // Red brother: recolor and rotate parent so that node gets a black brother,
                    // then continue with the cases below.
                    if (brother.color == false)
                    {
                        //Case 1: Brother T is red
                        brother.color = true;
                        parent.color = false;
                        leftRotate(parent);
                        brother = parent.rightchild;
                    }
                    //Case 1 和 Case 2合并
                    if (brother.leftchild == null || brother.leftchild.color == true)
                        if (brother.rightchild == null || brother.rightchild.color == true)
                        {
                            // A brother with two black children turns red, removing one black on
                            // its side too; the shortage moves to parent, which ends the loop if
                            // parent is red.
                            brother.color = false;
                            node = parent;
                            parent = node.parent;
                            continue;
                        }

                    //Case 3
                    if (brother.rightchild == null || brother.rightchild.color == true)
                    {
                        // The far child is black, so the near one is red: rotating brother makes
                        // that red child the new brother, with a red far child.
                        brother.leftchild.color = true;
                        brother.color = false;
                        rightRotate(brother);
                        brother = parent.rightchild;
                    }

                    //Case 4: No T is black and Right(T) is black
                    brother.color = parent.color;
                    // The brother takes parent's color and the rotation puts it on top; parent
                    // turns black on node's side, adding the missing black, and the far child
                    // turns black to keep the brother's side even.
                    parent.color = true;
                    brother.rightchild.color = true;
                    leftRotate(parent);
                    // Setting node to root ends the loop, and the final blackening then applies to
                    // the root.
                    node = root;
                    break;
                }
                else//same as above but left and right is swaped,即与上面只做镜面对称处理
                {
                    RBNode<T1> brother = parent.leftchild;
                    if (brother.color == false)
                    {
                        brother.color = true;
                        parent.color = false;
                        rightRotate(parent);
                        brother = parent.leftchild;
                    }

                    if (brother.leftchild == null || brother.leftchild.color == true)
                        if (brother.rightchild == null || brother.rightchild.color == true)
                        {
                            brother.color = false;
                            node = parent;
                            parent = node.parent;
                            continue;
                        }
                    if (brother.leftchild == null || brother.leftchild.color == true)
                    {
                        brother.rightchild.color = true;
                        brother.color = false;
                        leftRotate(brother);
                        brother = parent.leftchild;
                    }

                    brother.color = parent.color;
                    parent.color = true;
                    brother.leftchild.color = true;
                    rightRotate(parent);
                    node = root;
                    break;
                }
            }

            if (node != null)
                node.color = true;
        }

        /// <summary>
        /// destroy changes no links, so resetting root is what empties the tree.
        /// </summary>
        public void clear()
        {
            destroy(this.root);
            this.root = null;
        }

        public void destroy(RBNode<T1> localtree)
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
