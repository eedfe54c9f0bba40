using System;
using System.IO;
using Privifen.Library.Communications.Xrtd;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using EVRANO.General;

namespace EVRANO
{
  /// <summary>
  /// This stores raw input data as it's recieved from the input stream.
  /// </summary>
  class RawPackage
  {
    /// <summary>
    /// Holds the bytes exactly as received; the array is stored as given, not copied.
    /// </summary>
    public byte[] Buffer
    {
      get
      {
        return _buffer;
      }
      set
      {
        _buffer = value;
      }
    }
    /// <summary>
    /// Count of bytes in the buffer that are meaningful, which may be less than Buffer.Length.
    /// </summary>
    public int Size
    {
      get
      {
        return _size;
      }
      set
      {
        _size = value;
      }
    }
    public RawPackage(byte[] data, int size)
    {
      _buffer = data;
      _size = size;
    }
    private byte[] _buffer;
    private int _size;
  }


  /// <summary>
  /// Binds one port row to its package suite and XRTD source, and turns incoming data into field
  /// values on the suite's first package.
  /// </summary>
  class InputStream
  {
    /// <summary>
    /// Accumulates raw text between calls so a record split across several receives can still be
    /// assembled.
    /// </summary>
    public string Buff
    {
      get
      {
        return buffer;
      }
      set
      {
        buffer = value;
      }
    }
    public XrtdSource Source
    {
      get
      {
        return _source;
      }
    }
    public EVRANODataSet.PackageSuiteRow SuiteRow
    {
      get
      {
        return _suiteRow;
      }
      set
      {
        _suiteRow = value;
      }
    }
    public EVRANODataSet.PortRow PortRow
    {
      get
      {
        return _portRow;
      }
      set
      {
        _portRow = value;
      }
    }
    public InputStream(EVRANODataSet.PortRow portRow, EVRANODataSet.PackageSuiteRow suiteRow, XrtdSource source)
    {
      _portRow = portRow;
      _suiteRow = suiteRow;
      _source = source;


      // Raw ports get plain byte events; every other format goes through the XRTD request
      // dispatcher, so exactly one handler is attached per stream.
      if (_portRow.Format == (int)PortDataFormat.CUSTOM)
      {
        _source.ReceiveBytes += ProcessRawData;
      }
      else
      {
        _source.Dispatcher += DispatchRequest;
      }
    }
    /// <summary>
    /// Removes and adds back our event handlers every time the port is updated.
    /// </summary>
    /// <param name="portRow">Our port (contains format style)</param>
    /// <param name="source">Our XRTD Input</param>
    internal void Update(EVRANODataSet.PortRow portRow, XrtdSource source)
    {
      try
      {
        // The previous source is left first, so only the new one feeds this stream.
        _source.ReceiveBytes -= ProcessRawData;
        _source.Dispatcher -= DispatchRequest;
        _portRow = portRow;
        _source = source;


        if (_portRow.Format == (int)PortDataFormat.CUSTOM)
        {
          _source.ReceiveBytes += ProcessRawData;
        }
        else
        {
          _source.Dispatcher += DispatchRequest;
        }
      }
      catch (Exception e)
      {
        System.Diagnostics.Trace.WriteLine("InputStream/Update: " + e.Message);
      }
    }
    /// <summary>
    /// This gets the finished total XRTD response from our input.
    /// </summary>
    /// <param name="agent">Our XrtdSource</param>
    /// <param name="request">Our XrtdRequest</param>
    /// <returns>The finished response</returns>
    private XrtdResponse DispatchRequest(XrtdSource agent, XrtdRequest request)
    {
      if (DataInput.DispatchPackage != null)
      {
        // Only the first package of the suite is ever filled or dispatched.
        EVRANODataSet.PackageRow[] rows = _suiteRow.GetPackageRows();
        if (rows.Length == 0) return null;

        //this only goes towards the ertd devices since we use raw with our generic format
        if (_portRow.Format == (int)PortDataFormat.ERTD)
        {
          int commandValue;
          short offset;
          // A request missing either header, or carrying a non-numeric one, is dropped without
          // dispatching anything.
          if (!int.TryParse(((XrtdMessage)request).Headers["Command"], out commandValue) ||
              !short.TryParse(((XrtdMessage)request).Headers["Offset"], out offset))
          {
            return null;
          }
          RTD.ErtdCommands command = (RTD.ErtdCommands)commandValue;
          System.Text.StringBuilder parsedText = new System.Text.StringBuilder();

          //Basic command parsing, mostly just gathering the field values for later use
          if(command == RTD.ErtdCommands.SetTextData || command == RTD.ErtdCommands.RequestTextData || command == RTD.ErtdCommands.SetTextDataExtended) //4, 12, 101
          {

            // Offset selects which slice of the package's field list this message fills.
            EVRANODataSet.PackageFieldRow[] fieldRows = Globals.Configuration.GetPackageFieldList(rows[0].ID, offset);
            MemoryStream stream = (MemoryStream)((XrtdMessage)request).Body;
            int totlen = 0;
            foreach(EVRANODataSet.PackageFieldRow fieldRow in fieldRows)
            {
              // Fields are consumed in order at their fixed lengths; the first field that would
              // run past the body ends parsing, so later fields keep their old values. Body 30
              // bytes with fields 10, 15, 10: the first two fill, the third is skipped.
              if(totlen+fieldRow.Length> stream.Length)
              {
                break;
              }
              byte[] data = new byte[fieldRow.Length];
              stream.Read(data,0,fieldRow.Length);
              string text = System.Text.Encoding.ASCII.GetString(data);
              fieldRow.Value = text;
              parsedText.Append(text);
              totlen += fieldRow.Length;
            }
          }
          // parsedText holds only the text parsed above, so other commands log an empty string but still
          // dispatch the package.
          if (DataInput.MonitorStream != null)
            DataInput.MonitorStream(agent.Transport, System.DateTime.Now, parsedText.ToString());
          DataInput.DispatchPackage(rows[0].ID);
        }
        else
        {
          return null;
        }
      }
      return null;
    }

    /// <summary>
    /// Finds our raw data, inserts it into each input buffer, and notifies the
    /// dispatcher that a package is ready for transport.
    /// </summary>
    /// <param name="data">Raw Data</param>
    /// <param name="size">The size of the input data buffer (not necarrily the data)</param>
    private void ProcessRawData(byte[] data, int size)
    {
      // The whole array is decoded, not just the first size bytes.
      string s = System.Text.Encoding.ASCII.GetString(data);
      short offset = 0;
      EVRANODataSet.PackageRow[] packageRows = _suiteRow.GetPackageRows();

      if (DataInput.MonitorStream != null)
        DataInput.MonitorStream(_source.Transport, System.DateTime.Now, s);

      Buff+=s;
      //There will always just be one package per port.
      if (packageRows != null && packageRows.Length > 0)
      {
        int masklength = 0, location;
        EVRANODataSet.PackageFieldRow[] packageFieldRows = Globals.Configuration.GetPackageFieldList(packageRows[0].ID, offset);
        
        foreach (EVRANODataSet.PackageFieldRow pfr in packageFieldRows)
        {
          masklength += MaskTrueLength(pfr.Mask);
        }
        // Scan until the buffer is shorter than one full record. With masks of true lengths 1, 5
        // and 3, a record needs 9 characters.
        while (masklength <= Buff.Length)
        {
          //get the location of the header character
          if (Buff.Contains(packageFieldRows[0].Mask))
            location = Buff.IndexOf(packageFieldRows[0].Mask);
          else
          {
            // No header anywhere means nothing in the buffer can start a record, so it is
            // discarded entirely.
            Buff = "";
            return;
          }

          if (location != 0)
          {
            // Drops leading junk so the header sits at index 0 for the checks below.
            Buff = Buff.Remove(0, location);
            continue;
          }
          int pos = 0;
          bool valid = true;

          foreach (EVRANODataSet.PackageFieldRow pfr in packageFieldRows)
          {
            // The header was already matched literally, so only the following fields are checked
            // against their masks.
            if (pfr == packageFieldRows[0])
              pos += MaskTrueLength(pfr.Mask);
            else
            {
              if (!VerifyMask(Buff.Substring(pos,MaskTrueLength(pfr.Mask)),pfr.Mask))
                valid=false;
              pos += MaskTrueLength(pfr.Mask);
            }
          }
          if (!valid)
          {
            // Skipping one character lets the search resume at the next occurrence of the header.
            Buff = Buff.Remove(0, 1);
            continue;
          }


          pos = 0;
          //assign values to each column
          foreach (EVRANODataSet.PackageFieldRow pfr in packageFieldRows)
          {
            string sub = Buff.Substring(pos, MaskTrueLength(pfr.Mask));
            pos += MaskTrueLength(pfr.Mask);
            pfr.Value = sub;
          }
          //signal to package that data is ready for dispatch
          if (DataInput.DispatchPackage != null)
            DataInput.DispatchPackage(packageRows[0].ID);
          // The scan goes on, so every complete record of a receive is dispatched; a package
          // whose masks take no characters is dispatched once.
          Buff = Buff.Remove(0, pos);
          if (pos == 0)
            break;
        }
      }
    }
    /// <summary>
    /// Verifies that the Mask is valid
    /// </summary>
    /// <param name="field">Certian characters of our raw data</param>
    /// <param name="mask">Our Mask</param>
    /// <returns>If the mask is valid for the data</returns>
    private bool VerifyMask(string field, string mask)
    {
      // Escaped sequences are swapped for placeholders first so the wildcard replacements below
      // cannot touch them, then restored as literals.
      string s = mask;
      s = s.Replace("\"#", "qwertypound");
      s = s.Replace("\"?", "qwertyquestion");
      s = s.Replace("\"\"", "qwertyescape");
      s = s.Replace("#", @"[0-9]");
      s = s.Replace("?", @"[a-zA-Z]");
      s = s.Replace("*", ".");
      s = s.Replace("qwertyescape", "\"");
      s = s.Replace("qwertyquestion", "[?]");
      s = s.Replace("qwertypound", "#");

      // The pattern is unanchored, so a match anywhere inside the field is accepted.
      Regex thisReg = new Regex(s);
      if (thisReg.IsMatch(field))
        return true;
      return false;
    }
    /// <summary>
    /// Finds the last character in the mask and uncounts the escape literal.
    /// </summary>
    /// <param name="mask">The mask</param>
    /// <returns>The amount of data that is represented by the mask</returns>
    private int MaskTrueLength(string mask)
    {
      const char ESCAPE_CHAR = '\"';
      int sum = 0;

      for (int i = 0; i < mask.Length; i++)
      {
        char c = mask[i];

        if (c == '[') //Regular expression wildcard
          sum += 4;
        if (c == ESCAPE_CHAR)
        {
          i++;
          sum++;
        }
      }
      return mask.Length - sum;
    }

    private EVRANODataSet.PortRow _portRow;
    private EVRANODataSet.PackageSuiteRow _suiteRow;
    private XrtdSource _source;
    private System.Collections.Generic.Queue<RawPackage> rawPackages = new System.Collections.Generic.Queue<RawPackage>();
    private int cumulateSize = 0;
    private string buffer;
  }
}
