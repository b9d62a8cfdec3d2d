using System.Collections.Generic;
using BehaviorDesigner.Runtime;

/*
	In this example we create a custom SharedStringList that inherits from SharedVariable<T> 
	where T is List<string>. 
*/

public class SharedStringList : SharedVariable<List<string>>
{
    /// <summary>
    /// The implicit conversion below creates instances through this constructor.
    /// </summary>
    public SharedStringList() : base() { }

    // Allows you to set the SharedStringList without having to use the Value property.
    public static implicit operator SharedStringList(List<string> value) { SharedStringList sharedStringList = new SharedStringList(); sharedStringList.Value = value; return sharedStringList; }
}
