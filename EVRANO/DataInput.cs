namespace EVRANO
{
  using System;
  using System.ComponentModel;
  using Privifen.Library.Communications.Xrtd;
  using System.Collections;
  using EVRANO.General;

  /// <summary>
  /// Raised with the ID of a package whose field values have just been filled.
  /// </summary>
  public delegate void DispatchPackage(int packageID);
  public delegate void MonitorStream(string transport, DateTime time, string log);

  public class DataInput : System.ComponentModel.Component
  {
    /// <summary>
    /// Static, so every DataInput instance and every stream shares the same subscribers.
    /// </summary>
    public static DispatchPackage DispatchPackage;
    public static MonitorStream MonitorStream;

    public DataInput()
    {
      InitializeComponent();
      // The engine starts at construction, so sources added later begin receiving once added.
      engine.Start();
    }
    public DataInput(System.ComponentModel.IContainer container)
    {
      container.Add(this);
      InitializeComponent();
      engine.Start();
    }

    /// <summary>
    /// Adds an Input stream to our list of streams
    /// </summary>
    /// <remarks>
    /// We add it to our port, and then we add it to our stream list.
    /// </remarks>
    /// <param name="portRow">The port that our stream belongs with.</param>
    /// <param name="transport">Information on how to connect to the port.</param>
    internal void AddDataInput(EVRANODataSet.PortRow portRow, string transport)
    {
      try
      {
        EVRANODataSet.PackageSuiteRow suiteRow = Globals.Configuration.GetPackageSuiteRow(portRow.SuiteID);
        if (suiteRow == null) return;

        // Streams are keyed by port ID; the previous source of a port that already has a stream
        // is removed from the engine first.
        Remove(portRow);
        XrtdSource source = engine.AddSource(transport);
        if (source == null) return;

        streams[portRow.ID] = new InputStream(portRow, suiteRow, source);
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine("DataInput/AddDataInput: " + e.Message);
      }
    }
    /// <summary>
    /// Starts the engine
    /// </summary>
    public void Listen()
    {
      try
      {
        engine.Start();
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine("DataInput/Listen: " + e.Message);
      }
    }
    /// <summary>
    /// Removes an input source
    /// </summary>
    /// <param name="portRow">The row to remove.</param>
    internal void Remove(EVRANODataSet.PortRow portRow)
    {
      try
      {
        if (streams.Contains(portRow.ID))
        {
          InputStream inputStream = (InputStream)streams[portRow.ID];
          // The source is removed from the engine only if the engine still knows it, but the
          // stream entry is dropped either way.
          XrtdSource source = engine.FindSource(inputStream.Source);
          if (source != null)
            engine.RemoveSource(inputStream.Source);
          streams.Remove(portRow.ID);
        }
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine("InputStream/Remove: " + e.Message);
      }
    }
    /// <summary>
    /// Updates our input stream.
    /// </summary>
    /// <remarks>
    /// This will create a new packagesuite row and if there is no stream avaliable
    /// it will create one.
    /// </remarks>
    /// <param name="portRow">The port that </param>
    /// <param name="transport">The transport columns on how to connect</param>
    internal void UpdateDataInput(EVRANODataSet.PortRow portRow, string transport)
    {
      try
      {
        EVRANODataSet.PackageSuiteRow suiteRow = Globals.Configuration.GetPackageSuiteRow(portRow.SuiteID);

        if (streams.Contains(portRow.ID))
        {
          InputStream inputStream = (InputStream)streams[portRow.ID];

          XrtdSource source = engine.FindSource(inputStream.Source);
          // The engine has lost this source, so a new one and a whole new stream replace it.
          if (source == null)
          {
            source = engine.AddSource(transport);
            streams[portRow.ID] = new InputStream(portRow, suiteRow, source);
          }
          else if (transport != inputStream.Source.Transport)
          {
            engine.RemoveSource(inputStream.Source);
            source = engine.AddSource(transport);
            inputStream.Update(portRow, source);
          }
          // The port's suite may have changed with or without its transport.
          inputStream.SuiteRow = suiteRow;
        }
        else
        {
          XrtdSource source = engine.AddSource(transport);
          // If no source can be created, no stream is recorded for the port.
          if (source == null) return;
          streams[portRow.ID] = new InputStream(portRow, suiteRow, source);
        }
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine("DataInput/UpdateDataInput: " + e.Message);
      }
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      // The engine disposes its sources, which stop listening on their sockets and ports.
      if (disposing)
      {
        engine.Dispose();
      }
      base.Dispose(disposing);
    }
    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();

    }
    #endregion

    private System.ComponentModel.IContainer components;

    private XrtdEngine engine = new XrtdEngine();
    private Hashtable streams = new Hashtable();
  }
}
