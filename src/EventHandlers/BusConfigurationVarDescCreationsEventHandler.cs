/*
 * Listens for COM connection-point events through a chain of three sinks.
 * BusConfigurationVarDescCreationsEventHandler creates a DatabaseManagerClass and hands it to a
 * DatabaseManagerEventSink, which advises itself on the manager's _IVDDatabaseManagerEvents point.
 * When the manager reports a new or opened database of the device-variables type, that sink swaps
 * in a fresh DatabaseEventSink, which advises on the database's events and attaches a
 * DatabaseObjectCreationEventSink. Each sink keeps its connection point and cookie so Disconnect
 * can unadvise, and disconnecting a parent also disconnects its child.
 */
using torneTec.Common.BasicVarDesc;
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace torneTec.BusNavigator.BusNavigatorConfigurationAdapter.EventHandlers
{
  public class BusConfigurationVarDescCreationsEventHandler
  {
    /// <summary>
    /// Set by Connect and checked by Disconnect, so calling Disconnect before Connect does nothing.
    /// </summary>
    DatabaseManagerEventSink _databaseManagerEventSink;

    /// <summary>
    /// Returns true whatever the sink's Connect reports, so the caller does not see a failed
    /// subscription.
    /// </summary>
    public bool Connect()
    {
      DatabaseManager databaseManager = new DatabaseManagerClass();
      _databaseManagerEventSink = new DatabaseManagerEventSink();
      _databaseManagerEventSink.Connect(databaseManager);
      return true;
    }

    public void Disconnect()
    {
      if (_databaseManagerEventSink != null)
      {
        _databaseManagerEventSink.Disconnect();
      }
    }

  }

  public class DatabaseManagerEventSink : _IVDDatabaseManagerEvents
  {
    IConnectionPoint connectionPoint = null;
    /// <summary>
    /// Holds the value Advise hands back; Unadvise needs it to drop this exact subscription.
    /// </summary>
    int cookie = -1;
    DatabaseEventSink databaseEventSink = null;

    public bool Connect(DatabaseManager databaseManager)
    {
      bool result = false;
      // The as-cast yields null when the manager exposes no connection points, and Connect then
      // returns false without trying.
      IConnectionPointContainer connectionPointContainer = databaseManager as IConnectionPointContainer;
      if (connectionPointContainer != null)
      {
        Guid eventsGuid = typeof(_IVDDatabaseManagerEvents).GUID;
        try
        {
          IEnumConnectionPoints pEnum;
          connectionPointContainer.EnumConnectionPoints(out pEnum);
          connectionPointContainer.FindConnectionPoint(ref eventsGuid, out connectionPoint);
          connectionPoint.Advise(this, out cookie);
          result = true;
        }
        catch (Exception)
        {
          // Any exception from finding or advising becomes a false result instead of leaving the
          // method.
          result = false;
        }
      }
      return result;
    }

    public void Disconnect()
    {
      if (connectionPoint != null)
      {
        connectionPoint.Unadvise(cookie);
        connectionPoint = null;
      }

      if (databaseEventSink != null)
      {
        databaseEventSink.Disconnect();
      }
    }

    /// <summary>
    /// Only device-variable databases are followed; any earlier database sink is disconnected
    /// first, so one at most stays subscribed.
    /// </summary>
    public void OnNewDatabase(Database pDatabase)
    {
      if (pDatabase.Information.Type == VDDatabaseTypeConstants.VDDatabaseTypeDeviceVariables)
      {
        if (databaseEventSink != null)
        {
          databaseEventSink.Disconnect();
        }

        databaseEventSink = new DatabaseEventSink();
        databaseEventSink.Connect(pDatabase);
      }
    }

    /// <summary>
    /// Handles an opened database exactly as OnNewDatabase handles a new one.
    /// </summary>
    public void OnOpenDatabase(Database pDatabase)
    {
      if (pDatabase.Information.Type == VDDatabaseTypeConstants.VDDatabaseTypeDeviceVariables)
      {
        if (databaseEventSink != null)
        {
          databaseEventSink.Disconnect();
        }

        databaseEventSink = new DatabaseEventSink();
        databaseEventSink.Connect(pDatabase);
      }
    }
  }



  public class DatabaseEventSink : _IVDDatabaseEvents
  {
    IConnectionPoint connectionPoint = null;
    int cookie = -1;
    DatabaseObjectCreationEventSink databaseObjectCreationEventSink;

    public bool Connect(Database pDatabase)
    {
      bool result = false;
      IConnectionPointContainer connectionPointContainer = pDatabase as IConnectionPointContainer;
      if (connectionPointContainer != null)
      {
        Guid eventsGuid = typeof(_IVDDatabaseEvents).GUID;
        try
        {
          IEnumConnectionPoints pEnum;
          connectionPointContainer.EnumConnectionPoints(out pEnum);
          connectionPointContainer.FindConnectionPoint(ref eventsGuid, out connectionPoint);
          connectionPoint.Advise(this, out cookie);


          // The object-creation sink is attached only after this sink's own Advise has succeeded,
          // since an exception skips these lines.
          databaseObjectCreationEventSink = new DatabaseObjectCreationEventSink();
          databaseObjectCreationEventSink.Connect(pDatabase);

          result = true;
        }
        catch (Exception)
        {
          result = false;
        }
      }
      return result;
    }    

    /// <summary>
    /// Drops the child sink before unadvising this one, the reverse of the order Connect set them
    /// up in.
    /// </summary>
    public void Disconnect()
    {
      if (databaseObjectCreationEventSink != null)
      {
        databaseObjectCreationEventSink.Disconnect();
      }

      if (connectionPoint != null)
      {
        connectionPoint.Unadvise(cookie);
        connectionPoint = null;
      }
    }

    /// <summary>
    /// Called when the database closes, so the subscriptions tied to it are released.
    /// </summary>
    public void OnClose()
    {
      databaseObjectCreationEventSink.Disconnect();
      Disconnect();
    }

    public void OnOpen()
    {
    }

    public void OnSave()
    {
    }
  }
}
