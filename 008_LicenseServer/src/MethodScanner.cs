/*
 * Lists the instance methods of bhq, both public and non-public, keeping those that pass
 * MethodFilter.cxg, and yields them through a MethodCollection.
 */
using System.Reflection;
using System.Collections.Generic;

internal sealed partial class MethodScanner
{
  internal IEnumerable<MethodInfo> EnumerateMethods()
  {
    List<MethodInfo> methodList = new List<MethodInfo>();
    MethodInfo[] methods = bhq.GetMethods( BindingFlags.Instance |
      BindingFlags.Public | BindingFlags.NonPublic );
    for ( int index = 0; index < methods.Length; ++index )
    {
      MethodInfo methodInfo = methods[index];
      // IsSpecialName drops accessors, event add/remove methods and operators, keeping only
      // ordinary methods.
      if ( !methodInfo.IsSpecialName && MethodFilter.cxg( methodInfo ) )
        methodList.Add( methodInfo );
    }
    IEnumerable<MethodInfo> collection = (IEnumerable<MethodInfo>)new MethodCollection( bhq,
      methodList );
    foreach ( MethodInfo method in collection )
      yield return method;
  }
}
