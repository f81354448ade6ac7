/*
 * Checks the Tree library's RBTree and BinaryTree through insertion, lookup, min and max, and
 * deletion. Each traverse call takes an order code and appends node data to a list; code 0 gives
 * ascending key order, code 1 visits a node before its subtrees, and code 2 gives descending
 * order. The BinaryTree cases are built node by node with explicit parents through SearchTree and
 * FullSearchTree, so find only works because that layout keeps search order.
 */
using System.Collections.Generic;
using Tree;
using Xunit;

[Collection("Engine")]
public class TreeTests
{
    /// <summary>
    /// Passes the order code and a new list to traverse, then returns the filled list.
    /// </summary>
    static List<string> Walk(System.Action<int, List<string>> traverse, int type)
    {
        var list = new List<string>();
        traverse(type, list);
        return list;
    }

    [Fact]
    public void RBTree_KeepsKeysInOrder_ThroughInsertFindAndRemove()
    {
        var tree = new RBTree<string>();
        foreach (int k in new[] { 50, 20, 80, 10, 30, 70, 90, 25, 35, 5 })
            tree.insert(k, "v" + k);

        // Code 0 visits keys in ascending order, whatever the rebalancing did.
        Assert.Equal(new[] { "v5", "v10", "v20", "v25", "v30", "v35", "v50", "v70", "v80", "v90" }, Walk(tree.traverse, 0));
        // Code 2 gives the same keys in reverse order.
        Assert.Equal(new[] { "v90", "v80", "v70", "v50", "v35", "v30", "v25", "v20", "v10", "v5" }, Walk(tree.traverse, 2));
        Assert.Equal(5, tree.minNode().key);
        Assert.Equal(90, tree.maxNode().key);
        Assert.Equal("v35", tree.find(35).data);
        // A missing key gives null, not an exception.
        Assert.Null(tree.find(36));

        Assert.True(tree.remove(20));   // two children
        Assert.True(tree.remove(5));    // leaf
        Assert.True(tree.remove(90));   // leaf on the right
        // Removing an absent key returns false and leaves the tree unchanged.
        Assert.False(tree.remove(99));
        Assert.Equal(new[] { "v10", "v25", "v30", "v35", "v50", "v70", "v80" }, Walk(tree.traverse, 0));
        Assert.Null(tree.find(20));
        Assert.Equal(10, tree.minNode().key);
        Assert.Equal(80, tree.maxNode().key);

        var empty = new RBTree<string>();
        Assert.Null(empty.find(1));
        Assert.False(empty.remove(1));
    }

    [Fact]
    public void RBTree_RemoveBlackLeafAndRootWithOneChild_KeepsTreeValid()
    {
        var leaf = new RBTree<string>();   // 4 is a black leaf; removing 5 then needs a valid tree
        foreach (int k in new[] { 2, 6, 5, 4, 3, 1 }) leaf.insert(k, "v" + k);
        Assert.True(leaf.remove(4) && leaf.remove(5));
        Assert.Equal(new[] { "v1", "v2", "v3", "v6" }, Walk(leaf.traverse, 0));

        // With 10 removed, 20 is alone at the root; inserting 30 and then 25 forces a rebalance
        // that must not follow a stale link.
        var right = new RBTree<string>();   // the lifted root must turn black and drop its link to 10
        right.insert(10, "v10"); right.insert(20, "v20"); right.remove(10);
        right.insert(30, "v30"); right.insert(25, "v25");
        Assert.Equal(new[] { "v20", "v25", "v30" }, Walk(right.traverse, 0));
        // The mirror case, with the left child lifted.
        var left = new RBTree<string>();
        left.insert(20, "v20"); left.insert(10, "v10"); left.remove(20);
        left.insert(5, "v5"); left.insert(7, "v7");
        Assert.Equal(new[] { "v5", "v7", "v10" }, Walk(left.traverse, 0));
    }

    /// <summary>A search tree laid out by hand: 50 (30 (20, 40), 70 (-, 80)).</summary>
    static BinaryTree<string> SearchTree()
    {
        var tree = new BinaryTree<string>(50, "v50");
        // insertLeft and insertRight return the new node, which is then used as the parent of the
        // next insert.
        var n30 = tree.insertLeft(30, tree.root, "v30");
        tree.insertLeft(20, n30, "v20");
        tree.insertRight(40, n30, "v40");
        var n70 = tree.insertRight(70, tree.root, "v70");
        tree.insertRight(80, n70, "v80");
        return tree;
    }

    /// <summary>SearchTree filled out: 50 (30 (20, 40 (35, 45)), 70 (60 (-, 65), 80)).</summary>
    static BinaryTree<string> FullSearchTree()
    {
        var tree = SearchTree();
        tree.insertLeft(35, tree.find(40), "v35");
        tree.insertRight(45, tree.find(40), "v45");
        // The inner call returns node 60, so 65 becomes 60's right child.
        tree.insertRight(65, tree.insertLeft(60, tree.find(70), "v60"), "v65");
        return tree;
    }

    [Fact]
    public void BinaryTree_FindWalksBySearchOrder()
    {
        var tree = SearchTree();

        Assert.Equal("v20", tree.find(20).data);
        Assert.Equal("v40", tree.find(40).data);
        Assert.Equal("v80", tree.find(80).data);
        // 60 is not in SearchTree, so the search ends at 70's empty left slot.
        Assert.Null(tree.find(60));
        Assert.Equal(20, tree.minNode().key);
        Assert.Equal(80, tree.maxNode().key);
        Assert.Equal(new[] { "v20", "v30", "v40", "v50", "v70", "v80" }, Walk(tree.traverse, 0));
        // Code 1 visits each node before its left and right subtrees.
        Assert.Equal(new[] { "v50", "v30", "v20", "v40", "v70", "v80" }, Walk(tree.traverse, 1));
    }

    [Fact]
    public void BinaryTree_DeleteRootWithTwoChildren_LiftsItsRightChild()
    {
        var tree = SearchTree();

        // 70 is the root's successor and its direct right child.
        Assert.True(tree.delete(50));

        Assert.Equal(70, tree.root.key);
        // The lifted node must not link to itself as its own right child.
        Assert.NotSame(tree.root, tree.root.rightchild);
        Assert.Equal(80, tree.root.rightchild.key);
        Assert.Equal(new[] { "v20", "v30", "v40", "v70", "v80" }, Walk(tree.traverse, 0));
    }

    [Fact]
    public void BinaryTree_DeleteLeafAndOneChildNode()
    {
        var tree = SearchTree();

        Assert.True(tree.delete(20));
        Assert.True(tree.delete(70));   // one child: 80 moves up
        Assert.False(tree.delete(99));
        Assert.Equal(new[] { "v30", "v40", "v50", "v80" }, Walk(tree.traverse, 0));
        // deleteForce removes 30 together with its whole subtree: 40 goes with it, leaving 50 and
        // 80.
        Assert.True(tree.deleteForce(30));
        Assert.Equal(new[] { "v50", "v80" }, Walk(tree.traverse, 0));
    }

    [Fact]
    public void BinaryTree_DeleteOneChildNode_LiftedChildTakesItsSlot()
    {
        var tree = FullSearchTree();
        // 60 has only 65, so 65 moves up; 65 is then a leaf and is deleted directly.
        Assert.True(tree.delete(60) && tree.delete(65));   // 65 is lifted into 70's left slot
        Assert.Equal(new[] { "v20", "v30", "v35", "v40", "v45", "v50", "v70", "v80" }, Walk(tree.traverse, 0));

        var single = new BinaryTree<string>(1, "v1");
        single.insertRight(2, single.root, "v2");
        // When the root has only a right child, deleting it lifts 2, which becomes the root with
        // no parent.
        Assert.True(single.delete(1));
        Assert.Null(single.root.parent);
        Assert.True(single.delete(2));
        Assert.Null(single.find(2));
    }

    [Fact]
    public void BinaryTree_DeleteTwoChildNode_SuccessorTakesItsLinks()
    {
        var tree = FullSearchTree();
        // Each of these keys is present when its turn comes; the deletions lift successors and
        // single children in turn until 45, 60 and 80 remain.
        foreach (int k in new[] { 50, 70, 30, 65, 35, 40, 20 })
            Assert.True(tree.delete(k));
        Assert.Equal(new[] { "v45", "v60", "v80" }, Walk(tree.traverse, 0));
    }
}
