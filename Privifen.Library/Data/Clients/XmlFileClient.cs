/*
 * Reads an XML source named by the command's connection string, optionally through an XSL
 * stylesheet, and answers the command as a DataSet. ExecuteQuery picks a path by command type:
 * XPath commands select nodes and copy them under a new root, and any other command goes through
 * ParseQuery, which splits SQL-like text into a column list, table, filter and sort. The filter
 * and sort are then applied through the table's DefaultView. Both paths start from LoadXmlStream,
 * which returns a fresh in-memory copy of the source rewound to the start. ParseQuery fills the
 * instance fields below, so ExecuteDatasetQuery reads them only after calling it.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Privifen.Library.Data.Clients
{
  /// <summary>
  /// Summary description for XmlFileClient.
  /// </summary>
  internal class XmlFileClient : ClientBase
  {
    #region Data Members

    private bool disposed = false;
    private string select;
    private string where;
    private string orderBy;
    private string selectedTable;
    /// <summary>
    /// Stays null for "*" or when no column list was found, which tells ExecuteDatasetQuery to keep
    /// every column.
    /// </summary>
    private ArrayList columnNames;

    #endregion

    #region Constructors

    public XmlFileClient(DataCommand command)
      : base(command)
    {
    }

    #endregion

    #region Destructors

    ~XmlFileClient()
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

    /// <summary>
    /// XPath 1.0 has no escape inside string literals, so a value goes in double quotes unless it
    /// holds one, then in single quotes; if it holds both, it is split at each double quote and
    /// rebuilt with concat. Example: a"b'c becomes concat("a",'"',"b'c").
    /// </summary>
    private static string ToXPathLiteral(string value)
    {
      if (value.IndexOf('"') < 0)
      {
        return "\"" + value + "\"";
      }
      if (value.IndexOf('\'') < 0)
      {
        return "'" + value + "'";
      }
      return "concat(\"" + value.Replace("\"", "\",'\"',\"") + "\")";
    }

    private DataSet ExecuteXPathQuery()
    {
      using (Stream input = this.LoadXmlStream())
      {
        XmlDocument document = new XmlDocument();
        document.Load(input);
        XmlDocument xpathDocument;

        // An empty command text keeps the whole loaded document.
        if (this.command.CommandText.Length < 1)
        {
          xpathDocument = document;
        }
        else
        {
          string xpath;

          if (this.command.Parameters.Count < 1)
          {
            xpath = this.command.CommandText;

          }
          else
          {
            StringBuilder xpathWithParameters = new StringBuilder(this.command.CommandText);

            foreach (Parameter currentParameter in this.command.Parameters)
            {
              // Placeholders are written in braces, so parameter "id" replaces every {id}, using
              // the value's ToString rather than ToQueryValue.
              string parameterName = "{" + currentParameter.ParameterName + "}";
              xpathWithParameters.Replace(parameterName, ToXPathLiteral(currentParameter.ParameterValue.ToString()));
            }

            xpath = xpathWithParameters.ToString();
          }

          XmlNodeList nodes = document.SelectNodes(xpath);

          xpathDocument = new XmlDocument();

          // The new root repeats the source root's prefix, name and namespace, so the selected
          // nodes, deep-copied by ImportNode because they belong to another document, sit under
          // one element that ReadXml can read as tables.
          xpathDocument.AppendChild(
            xpathDocument.CreateElement(
            document.DocumentElement.Prefix,
            document.DocumentElement.Name,
            document.DocumentElement.NamespaceURI));

          foreach (XmlNode currentNode in nodes)
          {
            XmlNode newNode = xpathDocument.ImportNode(currentNode, true);
            xpathDocument.DocumentElement.AppendChild(newNode);
          }

        }

        DataSet xpathResult = new DataSet();
        xpathResult.ReadXml(new XmlNodeReader(xpathDocument.DocumentElement));

        return xpathResult;
      }
    }


    private void ParseQuery()
    {
      select = null;
      where = null;
      orderBy = null;
      selectedTable = null;
      columnNames = null;

      CompareInfo compare = CultureInfo.CurrentCulture.CompareInfo;

      string query = command.CommandText.Trim();

      // Names gain "@" when missing, and values are put in single quotes with inner quotes
      // doubled, so "id" = O'Brien turns @id into 'O''Brien'. The match lambda inserts the value
      // literally, so a "$" in it is not read as a substitution pattern.
      if (command.Parameters.Count > 0)
      {
        foreach (Parameter currentParameter in command.Parameters)
        {
          string parameterName;

          if (currentParameter.ParameterName[0] != '@')
          {
            parameterName = "@" + currentParameter.ParameterName;
          }
          else
          {
            parameterName = currentParameter.ParameterName;
          }

          // The name must not run on into a longer name, so @id leaves @idx alone.
          string value = "'" + currentParameter.ToQueryValue().ToString().Replace("'", "''") + "'";
          query = Regex.Replace(query, Regex.Escape(parameterName) + @"(?!\w)", match => value);
        }
      }

      // "select " counts only at the very start; anywhere else the text is not treated as a select
      // statement.
      int indexOfSelect = compare.IndexOf(query, "select ", CompareOptions.IgnoreCase);
      if (indexOfSelect != 0)
      {
        indexOfSelect = -1;
      }

      int indexOfOrderBy = compare.IndexOf(query, "order by ", CompareOptions.IgnoreCase);
      int indexOfWhere = compare.IndexOf(query, " where ", CompareOptions.IgnoreCase);


      // Discover Select section.
      if (indexOfSelect >= 0)
      {
        // Establish where the good stuff really begins
        if (indexOfSelect >= 0)
        {
          indexOfSelect += "select ".Length;
        }


        int indexOfFrom = compare.IndexOf(query, " from ", CompareOptions.IgnoreCase);

        if (indexOfFrom >= 0)
        {
          // For "select a, b from t where x = 1 order by a" this yields select "a, b", columns a
          // and b, table "t", where "x = 1" and orderBy "a".
          int selectLength = indexOfFrom - indexOfSelect;
          if (selectLength > 0)
          {
            select = query.Substring(indexOfSelect, selectLength).Trim();

            string[] columns = select.Split(',');
            if (columns.Length > 0)
            {
              if (columns[0].Trim() != "*")
              {
                columnNames = new ArrayList();
                foreach (string name in columns)
                {
                  columnNames.Add(name.Trim());
                }
              }
            }
          }

          // Determine where from begins.
          indexOfFrom += " from ".Length;
          int fromLength = -1;
          // The table name runs up to " where ", else up to "order by ", else to the end of the
          // query.
          if (indexOfWhere >= 0)
          {
            fromLength = indexOfWhere - indexOfFrom;
          }
          else if (indexOfOrderBy >= 0)
          {
            fromLength = indexOfOrderBy - indexOfFrom;
          }
          else
          {
            fromLength = query.Length - indexOfFrom;
          }

          if (fromLength > 0)
          {
            selectedTable = query.Substring(indexOfFrom, fromLength).Trim();
          }
        }
      }

      // Discover where section
      // Establish where the good stuff really begins
      if (indexOfWhere >= 0)
      {
        indexOfWhere += " where ".Length;
      }

      // With no leading select and no where, the text from the start up to "order by" is the
      // filter, so "x > 5 order by x" gives where "x > 5" and orderBy "x".
      if ((indexOfSelect < 0) && (indexOfWhere < 0))
      {
        indexOfWhere = 0;
      }

      if (indexOfWhere >= 0)
      {

        int whereLength = -1;

        if (indexOfOrderBy >= 0)
        {
          whereLength = indexOfOrderBy - indexOfWhere;
        }
        else
        {
          whereLength = query.Length - indexOfWhere;
        }

        if (whereLength > 0)
        {
          where = query.Substring(indexOfWhere, whereLength).Trim();
        }
      }

      // Discover order by section
      if (indexOfOrderBy >= 0)
      {
        // Everything after "order by " goes to DataView.Sort unchanged, for example "a DESC".
        orderBy = query.Substring(indexOfOrderBy + "order by ".Length).Trim();
      }

    }


    private DataSet ExecuteDatasetQuery()
    {
      using (Stream input = this.LoadXmlStream())
      {
        DataSet source = new DataSet();
        source.ReadXml(input);

        // An empty command text or a source with no tables returns the parsed DataSet as is.
        if ((command.CommandText.Length < 1) || (source.Tables.Count < 1))
        {
          return source;
        }

        this.ParseQuery();

        DataTable sourceTable = null;
        if (this.selectedTable != null)
        {
          sourceTable = source.Tables[selectedTable];
        }

        // A missing table name, or one not found in the source, falls back to the first table.
        if (sourceTable == null)
        {
          sourceTable = source.Tables[0];
        }

        if (this.where != null)
        {
          // Filter and sort live on the source table's DefaultView, and the loop below imports
          // rows in view order, so the results come out filtered and sorted.
          sourceTable.DefaultView.RowFilter = this.where;
        }

        if (this.orderBy != null)
        {
          sourceTable.DefaultView.Sort = this.orderBy;
        }

        DataSet results = new DataSet();

        // Clone copies only the schema; rows arrive in the import loop below. With a column list,
        // names not found in the source are dropped, and ImportRow fills only the columns present
        // by name.
        if (this.columnNames == null)
        {
          results.Tables.Add(sourceTable.Clone());
        }
        else
        {
          DataTable resultTable = new DataTable(this.selectedTable);

          foreach (string name in this.columnNames)
          {
            DataColumn col = sourceTable.Columns[name];
            if (col != null)
            {
              resultTable.Columns.Add(name, col.DataType, col.Expression);
            }
          }

          results.Tables.Add(resultTable);

        }

        foreach (DataRowView rowview in sourceTable.DefaultView)
        {
          results.Tables[0].ImportRow(rowview.Row);
        }

        return results;
      }

    }


    /// <summary>
    /// A connection string that is neither an absolute URI nor a rooted path is resolved against
    /// DataSource.SystemDataSourcesPath; the stylesheet path is combined the same way, and
    /// Path.Combine keeps it as given when it is rooted.
    /// </summary>
    private Stream LoadXmlStream()
    {
      MemoryStream output = new MemoryStream();

      // Determine if the connection string is absolute path or relative.
      string queryDocument = this.command.Source.ConnectionString;
      XmlWriterSettings settings = new XmlWriterSettings();
      // Fragment conformance lets the output hold more than one top-level node, which a stylesheet
      // may produce.
      settings.ConformanceLevel = ConformanceLevel.Fragment;
      // Keeps the MemoryStream open when the writer is closed in the finally block, so it can
      // still be returned.
      settings.CloseOutput = false;

      if (!Uri.IsWellFormedUriString(this.command.Source.ConnectionString, UriKind.Absolute) &&
        (!Path.IsPathRooted(this.command.Source.ConnectionString)))
      {
        queryDocument = Path.Combine(DataSource.SystemDataSourcesPath, this.command.Source.ConnectionString);
      }

      using (XmlReader input = XmlReader.Create(queryDocument))
      using (XmlWriter writer = XmlWriter.Create(output, settings))
      {

        try
        {
          if (this.command.Source.XslStyleSheetPath != null)
          {
            XslCompiledTransform transform = new XslCompiledTransform();
            transform.Load(Path.Combine(DataSource.SystemDataSourcesPath, this.command.Source.XslStyleSheetPath));
            transform.Transform(input, writer);
          }
          else
          {
            XmlDocument document = new XmlDocument();
            document.Load(input);
            // WriteContentTo writes the document's children without the document node itself.
            document.WriteContentTo(writer);
          }

          writer.Flush();
        }
        finally
        {
          input.Close();
          writer.Close();

        }

        // Rewinds so the caller reads from the start; the caller owns the stream and disposes it
        // through its using block.
        output.Position = 0;
        return output;
      }
    }

    #endregion

    #region Public Methods

    public override DataSet ExecuteQuery()
    {
      // Only XPath commands take the node-selection path; every other command type is parsed as
      // SQL-like text.
      if (this.command.CommandType == DataCommandType.XPath)
      {
        return this.ExecuteXPathQuery();
      }
      else
      {
        return ExecuteDatasetQuery();
      }
    }

    #endregion
  }
}
