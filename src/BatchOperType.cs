/// <summary>
/// Batch operation kinds NullPeach, AddNum and CutNum. The enum is assembly-internal because it has
/// no access modifier.
/// </summary>
enum BatchOperType{NullPeach=0,AddNum=1,CutNum=2,}
