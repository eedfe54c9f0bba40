using System;
using System.Data;
using System.Data.Odbc;
namespace Privifen.Library.Data.Clients
{
  /// <summary>
  /// Summary description for OdbcClient.
  /// </summary>
  internal class OdbcClient : ClientBase
  {
    #region Data Members

    private bool disposed = false;

    #endregion

    #region Constructors

    public OdbcClient(DataCommand command)
      : base(command)
    {
    }

    #endregion

    #region Destructors

    ~OdbcClient()
    {
      // Do not re-create Dispose clean-up code here.
      // Calling Dispose(false) is optimal in terms of redablility and maintainability.
      Dispose(false);
    }
    #endregion

    #region IDispose

    public override void Dispose()
    {
      // Take yourself off of the Finalization queue 
      // to prevent finalization code for this object
      // from executing a second time.
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Dispose(bool disposing) executes in two scenerios.
    /// If disposing == true, the method has been called directly
    /// or indirectly by a user's code. Managed and unmanaged resources
    /// can be disposed
    /// If disposing == false the method has been called by the 
    /// runtime from inside the finalizer and you should not reference
    /// other objects. Only unmanaged resources can be disposed.  
    /// </summary>
    /// <param name="disposing"></param>
    //=========================================
    protected virtual void Dispose(bool disposing)
    {
      // Check to see if Dispose has already been called.
      if (!disposed)
      {
      }
      disposed = true;
    }
    #endregion

    #region Stuffs

    private OdbcConnection CreateConnection()
    {

      return new OdbcConnection(this.command.Source.ConnectionString);
    }

    /// <summary>
    /// CommandType is converted by number, so DataCommandType members must share their numeric
    /// values with System.Data.CommandType.
    /// </summary>
    private OdbcCommand CreateCommand()
    {
      // Each command gets a new connection. Fill opens and closes a closed connection itself.
      OdbcCommand odbcCommand = new OdbcCommand(this.command.CommandText, CreateConnection());

      odbcCommand.CommandType = (CommandType)this.command.CommandType;
      odbcCommand.CommandTimeout = this.command.CommandTimeout;

      foreach (Parameter currentParameter in this.command.Parameters)
      {
        // ODBC binds "?" markers by position, so the parameter order must match marker order.
        // Arrays arrive as separator-joined strings.
        odbcCommand.Parameters.AddWithValue(currentParameter.ParameterName, currentParameter.ToQueryValue());
      }

      return odbcCommand;
    }

    public override DataSet ExecuteQuery()
    {
      OdbcDataAdapter dataAdapter = null;
      OdbcCommand odbcCommand = null;

      try
      {
        odbcCommand = this.CreateCommand();
        dataAdapter = new OdbcDataAdapter(odbcCommand);
        DataSet result = new DataSet();
        dataAdapter.Fill(result);
        return result;
      }
      finally
      {

        // These run even when Fill throws. The connection is disposed on its own because disposing
        // the command does not close it.
        if (dataAdapter != null)
        {
          dataAdapter.Dispose();
        }
        if (odbcCommand != null)
        {
          if (odbcCommand.Connection != null)
          {
            odbcCommand.Connection.Dispose();
          }
          odbcCommand.Dispose();
        }


      }


    }
    #endregion
  }
}
