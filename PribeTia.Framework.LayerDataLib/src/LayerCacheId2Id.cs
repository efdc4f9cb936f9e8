/*
 * Two-way lookup between integer ids A and B, held in two dictionaries that Initialize fills from
 * pairs and the getters query in either direction.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace PribeTia.Framework.LayerDataLib
{
 public class LayerCacheId2Id
 {
  Dictionary<int, int> ida2idb;
  Dictionary<int, int> idb2ida;

  public LayerCacheId2Id()
  {
   ida2idb = new Dictionary<int, int>();
   idb2ida = new Dictionary<int, int>();
  }

  public void Initialize(IEnumerable<KeyValuePair<int, int>> a2bCollection)
  {
   ida2idb = new Dictionary<int, int>();
   idb2ida = new Dictionary<int, int>();

   foreach (KeyValuePair<int, int> a2b in a2bCollection)
   {
    Register(a2b.Key, a2b.Value);
   }
  }

  /// <summary>
  /// Later pairs overwrite earlier keys: for (1,5),(2,5) GetAssignedA(5) gives 2, yet
  /// GetAssignedList(5) gives [1,2].
  /// </summary>
  void Register(int a, int b)
  {
   ida2idb[a] = b;
   idb2ida[b] = a;
  }

  /// <summary>
  /// Throws KeyNotFoundException for unknown ids; check ContainsB first.
  /// </summary>
  public int GetAssignedA(int b)
  {
   return idb2ida[b];
  }

  public bool ContainsA(int a)
  {
   return ida2idb.ContainsKey(a);
  }

  public bool ContainsB(int b)
  {
   return idb2ida.ContainsKey(b);
  }

  public int GetAssignedB(int a)
  {
   return ida2idb[a];
  }

  public List<int> GetAssignedList(int a)
  {
   return ida2idb.Where(x => x.Value == a).Select(x => x.Key).ToList();
  }
 }
}
