/*
 * Loads monthly attendance rewards from one tab-separated text and groups them by a type byte read
 * from each row. Each group is a list of day, item and quantity entries. OnReload stages the
 * groups in a fresh dictionary, swaps it in with ApplyTable, and then sorts each live group by day
 * in place. The instance getters return a group by type, or an empty list for an unknown type, and
 * find the entry for a given day within a group.
 */
using System.Collections.Generic;
using System;
///////////////////////////////////////////////////////////////////////////////////////
namespace Shared {
  public class AttendanceMonthlyItem {
    public byte day;
    public int itemindex;
    public int qty;
  }

  public class Global_AttendanceMonthlyTable : ThreadSafeSingleton<Global_AttendanceMonthlyTable>, IScriptTable
  {
    protected bool initialized = false;
    private readonly string[] sourceName = { "Global_Attendance_Monthly.txt", };

    protected IScriptContext scriptContext;
    /// <summary>
    /// Live groups keyed by the type byte widened to int; lookups pass a byte that widens the same
    /// way.
    /// </summary>
    private static Dictionary<int, List<AttendanceMonthlyItem>> m_rewardDic= new Dictionary<int, List<AttendanceMonthlyItem>>();

    public string LastError { get; set; }
    public string ClassName { get { return this.GetType().ToString(); } }
    public string[] SourceName { get { return sourceName; } }
    public bool IsInitialized() { return initialized; }
    public IScriptContext GetContext() { return scriptContext; }
    public void SetContext(IScriptContext context) { scriptContext = context; }

    private static Dictionary<int, List<AttendanceMonthlyItem>> m_rewardDicMock = new Dictionary<int, List<AttendanceMonthlyItem>>();
    public void ApplyTable()
    {
      lock (m_rewardDic )
      {
        m_rewardDic = m_rewardDicMock;
      }
    }

    public bool OnReload()
    {
      m_rewardDicMock = new Dictionary<int, List<AttendanceMonthlyItem>>();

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

          byte type = 0 ;

          AttendanceMonthlyItem item = new AttendanceMonthlyItem();
          item.day = byte.Parse( token[j++] );
          // The type column sits between day and item index and only chooses the group; it is not
          // stored on the item.
          type = byte.Parse( token[j++] );
          item.itemindex = int.Parse( token[j++] );
          item.qty = int.Parse( token[j++] );

          List<AttendanceMonthlyItem> endpageList = null;
          // The first row of a type creates its list, and later rows of that type append to it.
          if ( m_rewardDicMock.TryGetValue( type, out endpageList ) == false )
          {
            endpageList = new List<AttendanceMonthlyItem>();
            m_rewardDicMock.Add( type, endpageList );
          }

          endpageList.Add( item );
        }
      }
      catch (Exception ex)
      {
        LastError = string.Format("{0} ({1}번째 줄)", ex.Message, i + 1);
        return false;
      }

      initialized = true;

      ApplyTable();
      
      // Sorting runs on the lists that are now live, so a group comes back ordered by day once
      // OnReload returns; days read as 3, 1, 2 end as 1, 2, 3.
      foreach ( var pair in m_rewardDic )
      {
        pair.Value.Sort( (lhs, rhs) => { return lhs.day.CompareTo( rhs.day ); } );
      }

      return true;
    }

    public List<AttendanceMonthlyItem> GetAttendanceItemList(byte userType)
    {
      List<AttendanceMonthlyItem> data = null;
      if ( !m_rewardDic.TryGetValue( userType, out data )  )
      {
        // An unknown type gets a fresh empty list that is not stored in the table.
        data  = new List<AttendanceMonthlyItem>();
      }

      return data;
    }

    public AttendanceMonthlyItem GetAttedanceItem(byte userType, byte day )
    {
      var items = GetAttendanceItemList(userType);

      // Find returns the first entry in the day-sorted list that has this day, or null if none has
      // it.
      var item = items.Find( x => { return x.day == day; } );

      return item;
    }
  }
}
