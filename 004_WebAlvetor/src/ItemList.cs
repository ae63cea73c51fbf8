/*
 * Collects nodes in insertion order. The AppendMarked overloads also set IsMarked on every node
 * they add, while the Append overloads leave the flag as it was.
 */
using System.Collections.Generic;

internal sealed class ItemList
{
    private List<Node> items = new ();

    public ItemList()
    {
    }

    public void AppendMarked(Node item)
    {
        items.Add(item);
        item.IsMarked = true;
    }

    public void AppendMarked(ItemList other)
    {
        items.AddRange(other.items);
        foreach (Node item in other.items)
        {
            item.IsMarked = true;
        }
    }

    public void Append(Node item)
    {
        items.Add(item);
    }

    public void Append(ItemList other)
    {
        items.AddRange(other.items);
    }
}
