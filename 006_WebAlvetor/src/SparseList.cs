/*
 * Fixed-capacity indexed list that creates its backing List only on the first write and stores
 * items up to the highest index written. A read within capacity but past the stored items returns
 * default(T).
 */
using System;
using System.Collections.Generic;
using System.Text;
internal sealed class SparseList<T> {
private int capacity;
private List<T> items;
private SparseList() {}
public SparseList(int size) {
    if (size < 0) {throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1833415364));}
    this.capacity=size;
    this.items=null;
}
public int GetCapacity() {
    return this.capacity;
}
public void Resize(int size) {
    this.capacity=size;
                // Shrinking trims stored items beyond the new capacity; growing only raises the
                // bound.
                if (this.items!=null && this.items.Count>this.capacity) {this.items.RemoveRange(this.capacity,this.items.Count-this.capacity);}
}
public T this[int index] {
    get {
        if (index < 0 || index >= GetCapacity()) {throw new ArgumentOutOfRangeException();}
        if (items != null && index < items.Count) {return items[index];}
        return default(T);
    }
    set {
        // Writing index 3 into an empty list of capacity 5 stores four items: three defaults, then
        // the value. Writing index 5 throws.
        if (index < 0 || index >= GetCapacity()) {throw new ArgumentOutOfRangeException();}
        if (items == null) {items=new List<T>();}
        while (index >= items.Count) {items.Add(default(T));}
        items[index]=value;
    }
}
public SparseList<T> Clone(Func<object,object> converter) {
    return new SparseList<T>() {capacity=this.capacity,items=(items==null?null:new List<T>(items))};
}
}
