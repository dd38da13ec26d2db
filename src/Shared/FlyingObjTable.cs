/*
 * Loads per-map object placements from one tab-separated text into a two-level lookup: map index
 * to a dictionary of objects keyed by their byte index. OnReload parses DATAROW lines into a fresh
 * staging dictionary, grouping rows by map as it goes. ApplyTable swaps that staging dictionary in
 * as the live one only after every row parsed. The static getters read the live dictionary and
 * return an empty dictionary or null for unknown maps and objects instead of throwing.
 * GetObjectValue maps a coin type to a constant and does not depend on the loaded table.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
///////////////////////////////////////////////////////////////////////////////////////
namespace Shared {
  /// <summary>
  /// One placed object: position, scale (S) and rotation (R) per axis, plus the type, visibility
  /// and reward fields read from one text row.
  /// </summary>
  public class FlyingObj {
    public byte index;
    public float x;
    public float y;
    public float z;
    public float Sx;
    public float Sy;
    public float Sz;
    public float Rx;
    public float Ry;
    public float Rz;
    public eFlying_ObjectType object_type;
    public byte sub_type;
    public bool isVisible;
    public bool isOnce;
    public int rewardSeq;
  }

  public class FlyingObjTable : ThreadSafeSingleton<FlyingObjTable>, IScriptTable
  {
    protected bool initialized = false;
    private readonly string[] sourceName = { "FlyingObjTable.txt", };

    protected IScriptContext scriptContext;
    /// <summary>
    /// Live table from map index to that map's objects; ApplyTable replaces it as a whole.
    /// </summary>
    private static Dictionary<int, Dictionary<int, FlyingObj>> m_objDic = new Dictionary<int, Dictionary<int, FlyingObj>>();

    public string LastError { get; set; }
    public string ClassName { get { return this.GetType().ToString(); } }
    public string[] SourceName { get { return sourceName; } }
    public bool IsInitialized() { return initialized; }
    public IScriptContext GetContext() { return scriptContext; }
    public void SetContext(IScriptContext context) { scriptContext = context; }

    private static Dictionary<int, Dictionary<int, FlyingObj>> m_objDicMock = new Dictionary<int, Dictionary<int, FlyingObj>>();

    public void ApplyTable()
    {
      lock (m_objDic)
      {
        // Live takes the staged dictionary; the next reload stages into a new one.
        m_objDic = m_objDicMock;
      }
    }

    public bool OnReload()
    {
      m_objDicMock = new Dictionary<int, Dictionary<int, FlyingObj>>();

      // initialized is false while parsing and stays false if loading or any row fails.
      initialized = false;

      string[] txt;
      if (false == GetContext().LoadFile(sourceName, out txt))
      {
        LastError = string.Format("{0} - GetContext().LoadFile() Failed", ClassName);
        GetContext().WriteLog(LastError);
        return false;
      }

      string[] sep = { "\r\n", "\n" };
      string[] lines = txt[0].Split(sep, StringSplitOptions.RemoveEmptyEntries);

      int i = 0;
      try
      {
        for (i = 0; i < lines.Length; ++i)
        {
          string[] token = lines[i].Split('\t');
          if (!token[0].Equals("DATAROW")) continue;
          int j = 1;

          // map
          int map_index = int.Parse( token[j++] );

          Dictionary<int, FlyingObj> objDic = null;
          // contains records whether the map was already staged, so a newly created inner
          // dictionary is added once, below, after its first object is stored in it.
          var contains = m_objDicMock.TryGetValue( map_index, out objDic );

          if ( objDic == null )
          {
            objDic = new Dictionary<int, FlyingObj>();
          }

          FlyingObj flyobj = new FlyingObj();
          // byte.Parse caps object indexes at 0–255 per map; a larger value throws and fails the
          // whole reload.
          flyobj.index = byte.Parse( token[j++] );
          // InvariantCulture makes '.' the decimal separator regardless of the machine's culture,
          // so 1.5 parses the same everywhere.
          flyobj.x = float.Parse( token[j++], CultureInfo.InvariantCulture );
          flyobj.y = float.Parse( token[j++], CultureInfo.InvariantCulture );
          flyobj.z = float.Parse( token[j++], CultureInfo.InvariantCulture );
          flyobj.object_type = (eFlying_ObjectType)int.Parse( token[j++] );
          flyobj.sub_type = byte.Parse( token[j++] );
          // A flag is true only for the exact value 1; 0, 2 or any other integer gives false.
          flyobj.isVisible = int.Parse( token[j++] ) == 1;
          flyobj.isOnce = int.Parse( token[j++] ) == 1;
          // In the text, scale and rotation follow the flags, unlike the field order in FlyingObj,
          // so this j sequence defines the column layout.
          flyobj.Sx = float.Parse( token[j++], CultureInfo.InvariantCulture );
          flyobj.Sy = float.Parse( token[j++], CultureInfo.InvariantCulture );
          flyobj.Sz = float.Parse( token[j++], CultureInfo.InvariantCulture );
          flyobj.Rx = float.Parse( token[j++], CultureInfo.InvariantCulture );
          flyobj.Ry = float.Parse( token[j++], CultureInfo.InvariantCulture );
          flyobj.Rz = float.Parse( token[j++], CultureInfo.InvariantCulture );
          flyobj.rewardSeq = int.Parse( token[j++] );

          // Indexer assignment means a repeated object index within one map replaces the earlier
          // row, so the last row wins.
          objDic[ flyobj.index ] = flyobj;

          // A map is added when its first row is read.
          if ( !contains )
          {
            m_objDicMock.Add(map_index, objDic );
          }
        }
      }
      catch (Exception ex)
      {
        // The message carries the exception text and i+1, the position among non-empty lines.
        LastError = string.Format("{0} ({1}번째 줄)", ex.Message, i + 1);
        return false;
      }

      initialized = true;

      ApplyTable();

      return true;
    }

    public static Dictionary<int, Dictionary<int, FlyingObj>> GetAllInfos()
    {
      return m_objDic;
    }

    public static Dictionary<int, FlyingObj> GetObjectDic( int mapId )
    {

      Dictionary<int, FlyingObj> dic = null;

      m_objDic.TryGetValue( mapId, out dic );

      // An unknown map gets a new empty dictionary on each call, which is not stored, so adding to
      // it does not change the table.
      if ( dic == null )
      {
        dic = new Dictionary<int, FlyingObj>();
      }

      return dic;
    }

    public static FlyingObj GetFlyingObject( int mapId, int objId )
    {
      Dictionary<int, FlyingObj> dic = GetObjectDic( mapId );
      FlyingObj obj = null;

      // obj stays null when either the map or the object index is unknown.
      dic.TryGetValue( objId, out obj );

      return obj;
    }

    public static int GetObjectValue( eFlyingObject_CoinType objType )
    {
      switch ( objType )
      {
        case eFlyingObject_CoinType.GOLD:
          return constants.COIN_GOLD;
        case eFlyingObject_CoinType.SILVER:
          return constants.COIN_SILVER;
        case eFlyingObject_CoinType.BRONZE:
          return constants.COIN_BRONZE;
        // Any coin type other than the three listed gives -1.
        default:
          return -1;
      }
    }

  }
}
