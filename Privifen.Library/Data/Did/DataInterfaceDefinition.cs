using System;
using System.IO;
using System.Data;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Xml.Schema;
using Privifen.Library.Data;

namespace Privifen.Library.Data.Did
{
	/// <summary>
	/// DataSets are strongly typed in order to specify the exact structure of the tables.
	/// This gives us decent data type checking, and type safety, while preventing 
	/// inappropriate use of the tables.  Allso reveals and hides various sections in the 
	/// XML file for easier reading
	/// </summary>
	[Serializable()]
	public class DataInterfaceDefinition : DataSet, IDid
	{
		/// <summary>
		/// Name of the Data Source Table.
		/// </summary>
		public const string DataSourceTable="DataSource";
		/// <summary>
		/// Name of the Queries Table.
		/// </summary>
		public const string QueriesTable="Queries";
		/// <summary>
		/// Name of the Query Params Table.
		/// </summary>
		public const string QueryParamsTable="QueryParams";
		/// <summary>
		/// Name of the Query Result Table.
		/// </summary>
		public const string QueryResultsTable="QueryResults";
		/// <summary>
		/// The default DID file extension.
		/// </summary>
		public const string FileExtension="did";
		/// <summary>
		/// Wildcard representing just DID files.
		/// </summary>
		public const string Wildcard="*.did";
		/// <summary>
		/// The column name for the property column in the data source table.
		/// </summary>
		public const string PropertyColumnName="Property";
		/// <summary>
		/// The column name for the value column in the data source table.
		/// </summary>
		public const string ValueColumnName="Value";
		/// <summary>
		/// The property name for the description of a data source definition.
		/// </summary>
		public const string DescriptionPropertyName="Description";
		/// <summary>
		/// The property for the VDP Provider.
		/// </summary>
		public const string ProviderPropertyName="Provider";
		/// <summary>
		/// The Uri that will be used to conenct to the listener or message bus.
		/// </summary>
		public const string ListenerUriPropertyName="ListenerUri";
		/// <summary>
		/// The property for the template flag.
		/// </summary>
		public const string TemplatePropertyName="Template";
		/// <summary>
		/// This token is used to refer to the system DID directory in DID connection strings.
		/// </summary>
		public const string SpecialFolderId="<DIDs>"; 
		/// <summary>
		/// Subfolder of common application modules to store DIDs in.
		/// </summary>
		private static readonly string didSubFolder=Path.Combine("Privifen","DDS","DID");
		/// <summary>
		/// The path in which DIDs are stored.
		/// </summary>
		private static readonly string didFolder=Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),didSubFolder);
		/// <summary>
		/// The name of the did.
		/// </summary>
		private string name=null;		

		/// <summary>
		/// The data source table.
		/// </summary>
		public DataSourceDataTable tableDataSource;
		/// <summary>
		/// The query parameters table.
		/// </summary>
		public QueryParamsDataTable tableQueryParams;
		/// <summary>
		/// The query results table.
		/// </summary>
		public QueryResultsDataTable tableQueryResults;
		/// <summary>
		/// The queries table.
		/// </summary>
		public QueriesDataTable tableQueries;
		/// <summary>
		/// Relation between queries and query parameters.
		/// </summary>
		private DataRelation relationQueriesQueryParams;
		/// <summary>
		/// Relation between queries and query results.
		/// </summary>
		private DataRelation relationQueriesQueryResults;

		/// <summary>
		/// Did folder.
		/// </summary>
		public static string DidFolder
		{
			get
			{
				// CreateDirectory does nothing when the folder already exists, so every read of
				// this property also makes sure the folder is there.
				Directory.CreateDirectory(didFolder);
				return didFolder;
			}
		}

		/// <summary>
		/// Get the persistable path of the specified Did name
		/// </summary>
		/// <param name="name">The name of the did</param>
		/// <returns>The filesystem path of the did</returns>
		public static string GetPersistPath(string name)
		{
			// Ensure proper filepath.
			name=Path.GetFileNameWithoutExtension(name);
			// Get the filename.
			string filename=String.Format("{0}.{1}",name,FileExtension);
			// Return a Path.
			return Path.Combine(DidFolder,filename);
		}

		/// <summary>
		/// DataInterfaceDefinition Constructor
		/// </summary>
		public DataInterfaceDefinition()
		{
			// InitClass must run before anything reads the typed table fields, because all the
			// typed accessors return those fields.
			InitClass();
			// Subscribe to an event that the corresponding member variable may become
			//  invalid.  The user may manipulate the public tables directly.
			CollectionChangeEventHandler schemaChanged=new CollectionChangeEventHandler(SchemaChanged);
			// Removing a table or relation leaves the typed fields pointing at objects no longer
			// in the set; SchemaChanged rebinds them.
			this.Tables.CollectionChanged+=schemaChanged;
			this.Relations.CollectionChanged+=schemaChanged;
		}

		/// <summary>
		/// Constructor needed to deserialize an instance of this class/
		/// </summary>
		/// <param name="info">Serialization information.</param>
		/// <param name="context">Streaming context.</param>
		protected DataInterfaceDefinition(SerializationInfo info, StreamingContext context)
		{
			string schemaXml=(string)info.GetValue("XmlSchema",typeof(string));

			if(schemaXml!=null)
			{
				DataSet tempDataSet=new DataSet();
				XmlTextReader schemaReader=new XmlTextReader(new StringReader(schemaXml));
				// DTDs are prohibited and no resolver is set, so schema text taken from serialized
				// data cannot pull in external resources.
				schemaReader.DtdProcessing=DtdProcessing.Prohibit;
				schemaReader.XmlResolver=null;
				tempDataSet.ReadXmlSchema(schemaReader);

				// Get the specialized tables out of the data set
				if(tempDataSet.Tables[DataSourceTable]!=null)
					Tables.Add(new DataSourceDataTable(tempDataSet.Tables[DataSourceTable]));

				// Each typed table is added only when the stored schema contains it; a missing
				// table leaves its field null after InitVars.
				if(tempDataSet.Tables[QueryParamsTable]!=null)
					Tables.Add(new QueryParamsDataTable(tempDataSet.Tables[QueryParamsTable]));

				if(tempDataSet.Tables[QueryResultsTable]!=null)
					Tables.Add(new QueryResultsDataTable(tempDataSet.Tables[QueryResultsTable]));

				if(tempDataSet.Tables[QueriesTable]!=null)
					Tables.Add(new QueriesDataTable(tempDataSet.Tables[QueriesTable]));

				this.DataSetName=tempDataSet.DataSetName;
				this.Prefix=tempDataSet.Prefix;
				this.Namespace=tempDataSet.Namespace;
				this.Locale=tempDataSet.Locale;
				this.CaseSensitive=tempDataSet.CaseSensitive;
				this.EnforceConstraints=tempDataSet.EnforceConstraints;
				// Merge with MissingSchemaAction.Add brings over any relations and extra tables
				// that have no typed counterpart.
				this.Merge(tempDataSet,false,System.Data.MissingSchemaAction.Add);
				// InitVars rebinds the typed fields to the tables that were just added, since
				// InitClass did not run on this path.
				InitVars();
			}
			else
			{
				InitClass();
			}

			// Reads the remaining serialized state after the typed tables exist, so the data lands
			// in the typed tables.
			this.GetSerializationData(info,context);

			// Subscribe to an event that the corresponding member variable may become
			//  invalid.  The user may manipulate the public tables directly.
			CollectionChangeEventHandler schemaChanged=new CollectionChangeEventHandler(SchemaChanged);
			this.Tables.CollectionChanged+=schemaChanged;
			this.Relations.CollectionChanged+=schemaChanged;
		}

		#region Properties

		/// <summary> 
		/// Gets the data source table
		/// </summary>
		public DataSourceDataTable DataSource
		{
			get
			{
				return this.tableDataSource;
			}
		}

		/// <summary> 
		/// Gets the query parameters table
		/// </summary>
		public QueryParamsDataTable QueryParams
		{
			get
			{
				return this.tableQueryParams;
			}
		}

		/// <summary> 
		/// Gets the query results table
		/// </summary>
		public Privifen.Library.Data.Did.QueryResultsDataTable QueryResults
		{
			get
			{
				return this.tableQueryResults;
			}
			// The setter replaces only the field, not the table in Tables, so Tables and
			// QueryResults can then refer to different tables.
			set
			{
				this.tableQueryResults=value;
			}
		}

		/// <summary> 
		/// Gets the queries table
		/// </summary>
		public Privifen.Library.Data.Did.QueriesDataTable Queries
		{
			get
			{
				return this.tableQueries;
			}
		}

		/// <summary>
		/// Get or set the description of the source.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		XmlIgnore()
		]
		public string Description
		{
			get
			{
				return GetProperty(DataInterfaceDefinition.DescriptionPropertyName);
			}
			set
			{
				SetProperty(DataInterfaceDefinition.DescriptionPropertyName,value);
			}
		}
		/// <summary>
		/// Get or set the provider property.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		XmlIgnore()
		]
		public string Provider
		{
			get
			{
				return GetProperty(DataInterfaceDefinition.ProviderPropertyName);
			}
			set
			{
				SetProperty(DataInterfaceDefinition.ProviderPropertyName,value);
			}
		}
		/// <summary>
		/// Get or set the listener Uri of the message bus.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		XmlIgnore()
		]
		public string ListenerUri
		{
			get
			{
				return GetProperty(DataInterfaceDefinition.ListenerUriPropertyName);
			}
			set
			{
				SetProperty(DataInterfaceDefinition.ListenerUriPropertyName,value);
			}
		}
		/// <summary>
		/// Get or set the template flag.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		XmlIgnore()
		]
		public bool Template
		{
			get
			{
				string template=GetProperty(DataInterfaceDefinition.TemplatePropertyName);
				// A missing Template property reads as an empty string and counts as false; any
				// other value must parse as a boolean or Convert throws.
				if(template.Length==0)
					return false;
				return Convert.ToBoolean(template);
			}
			set
			{
				// The flag is stored as the text True or False, which Convert.ToBoolean reads
				// back.
				SetProperty(DataInterfaceDefinition.TemplatePropertyName,value.ToString());
			}
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Get the specified source property value.
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <returns>The value of the property.</returns>
		public string GetProperty(string name)
		{
			// Make sure a name was passed.
			if(name==null || name.Length==0)
				return "";
			// Find the source.
			DataSourceDataTable source=this.DataSource;
			// Throws NullReferenceException if no DataSource table exists, which can happen after
			// loading a file without one.
			DataSourceRow row=source.FindByProperty(name);
			// If no row is returned blank is returned.
			if(row==null)
				return "";
			// Get the value.
			string value=row.Value;
			// Watch for null returns.  This would only happen as the result of circumstantial bad input.
			if(value==null)
				return "";
			return value;
		}

		/// <summary>
		/// Set the specified source property value.
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <param name="value">The value of the property.</param>
		public void SetProperty(string name, string value)
		{
			// Find the source.
			DataSourceDataTable source=this.DataSource;
			// The first set of a property adds a row; later sets overwrite it, so each property
			// name keeps a single row.
			DataSourceRow row=source.FindByProperty(name);
			// If no row was found add one.
			if(row==null)
				source.AddDataSourceRow(name,value);
			else
				row.Value=value;
		}

		/// <summary>
		/// Overriden to fix problem with cloning DataTable variables.
		/// </summary>
		/// <returns>The cloned DataSet.</returns>
		public override DataSet Clone()
		{
			// Clone using base functionality.
			DataInterfaceDefinition did=(DataInterfaceDefinition)base.Clone();
			// Fix DataTable variables.
			did.InitVars();
			// Return cloned Did.
			return did;
		}

		/// <summary>
		/// Gets an array of the query name string.
		/// </summary>
		/// <returns>An array of the query name string.</returns>
		public string[] GetQueryNames()
		{
			// Queries is null only when the loaded data has no Queries table; callers then get
			// null rather than an empty array.
			if(Queries==null)
				return null;
			string[] names=new string[Queries.Rows.Count];
			for(int index=0;index<Queries.Rows.Count;index++)
				names[index]=Queries[index].QueryName;
			return names;
		}

		/// <summary>
		/// Create a dataset (schema only) based off of a query. This will
		/// create "tables" based off of how the Queries are populated in the
		/// Did. For queries that may have more than one result set, use
		/// the more specific class (ie SqlDataInterfaceDefinition) to work on
		/// that query.
		/// </summary>
		/// <param name="queryName"></param>
		/// <returns></returns>
		public DataSet CreateDatasetSchemaFromQuery(string queryName)
		{
			// Find the query with the specified name.
			QueriesRow query=Queries.FindByQueryName(queryName);
			if(query==null)
				return null;
			// Create a DataSet to return.
			DataSet output=new DataSet();
			// The single table takes its name from the query, with one column per result row in
			// that row order.
			DataTable table=new DataTable(queryName);
			output.Tables.Add(table);
			// Get the query result rows.
			QueryResultsRow[] results=query.GetQueryResultsRows();
			// Add columns.
			foreach(QueryResultsRow result in results)
				table.Columns.Add(result.ColumnName,result.Type);
			return output;
		}

		/// <summary>
		/// Fill the Queries data table based on the dataset.  Each table in the dataset
		/// will be represented as a query in the Did.
		/// </summary>
		/// <param name="data">The dataset on which to base the queries.</param>
		public void FillQueriesDataTableFromDataset(DataSet data)
		{
			// The emptiness check runs after the name and description are set, so a failed call
			// still leaves those two changed.
			DataSetName=data.DataSetName;
			Description=data.DataSetName;
			CheckForFilledDataSets();

			QueriesRow query;
			foreach(DataTable table in data.Tables)
			{
				query=Queries.NewQueriesRow();
				query.QueryName=table.TableName;
				query.Category=string.Empty;
				query.Description=string.Empty;
				// The table name doubles as the query text, and each query gets the same defaults
				// with a 30 interval.
				query.QueryText=table.TableName;
				query.QueryType=(int)DataCommandType.Default;
				query.QueryInterval=30.0f;
				query.Dynamic=false;
				query.ValuesQuery=string.Empty;
				query.Show=true;
				Queries.AddQueriesRow(query);
			}

			// Accepting changes marks the new rows unchanged, so they are not reported as pending
			// edits.
			AcceptChanges();
		}

		/// <summary>
		/// Checks is DIDs have been filled properly.
		/// </summary>
		public void CheckForFilledDataSets()
		{
			// Properties in the DataSource table do not count; only queries, parameters and
			// results block a fill.
			if(Queries.Count>0 || QueryParams.Count>0 || QueryResults.Count>0)
				throw new InvalidOperationException("Cannot fill from dataset if the DID already contains data");
		}

		#endregion

		/// <summary>
		///  Load the specified DID file into the data set.
		/// </summary>
		/// <param name="path">The path of the file to load.</param>
		public void Load(string path)
		{
			// Constraints are off during the read so rows can arrive in any order, for example
			// parameters before their queries. Turning them back on throws if the file breaks a
			// key or relation. They are turned back on also when the file cannot be read.
			this.EnforceConstraints=false;
			XmlReaderSettings settings=new XmlReaderSettings();
			settings.DtdProcessing=DtdProcessing.Prohibit;
			settings.XmlResolver=null;
			try
			{
				using(XmlReader reader=XmlReader.Create(path,settings))
				{
					// InferSchema adds any columns or tables in the file that the typed schema lacks
					// instead of dropping them.
					this.ReadXml(reader,XmlReadMode.InferSchema);
				}
			}
			finally
			{
				this.EnforceConstraints=true;
			}
			// The name is set only after a successful read, so a failed load leaves the previous
			// name.
			name=Path.GetFileNameWithoutExtension(Path.GetFileName(path));
		}
		/// <summary>
		/// Load the DID with the specified name.
		/// </summary>
		/// <param name="didName">The name of the DID to load.</param>
		public void LoadByName(string didName)
		{
			Load(GetDidPath(didName));
		}
		/// <summary>
		/// Save the DID.
		/// </summary>
		/// <param name="didName">The name of the DID to save.</param>
		public void SaveByName(string didName)
		{
			Save(GetDidPath(didName));
		}
		/// <summary>
		/// Save the Did to file.
		/// </summary>
		/// <param name="path">The path of the file to save.</param>
		public void Save(string path)
		{
			try
			{
				// Opening for read and write, and creating the file if missing, checks before
				// writing that the path is writable; a read-only file throws here and is reported
				// as the error below.
				FileStream file=new FileStream(path,FileMode.OpenOrCreate,FileAccess.ReadWrite);
				if(file.CanWrite)
				{
					file.Close();
					// Ignore the schema information, since it is already represented in the data.
					WriteXml(path,XmlWriteMode.IgnoreSchema);
				}
			}
			catch(Exception e)
			{
				System.Diagnostics.Trace.WriteLine("DataInterfaceDefinition - "+e.ToString());
				// Every failure, not only a read-only file, turns into this one message; the
				// original exception is only traced.
				throw new InvalidOperationException("Unable to Save. Make sure the file is not read-only");
			}
		}

		/// <summary>
		/// True if the table collection needs to be serialized.
		/// </summary>
		/// <returns>True if the tables should be serialized, or False to
		/// skip the process.</returns>
		protected override bool ShouldSerializeTables()
		{
			// Tables and relations are left out of standard serialization, because the typed
			// constructor and ReadXmlSerializable rebuild them from the schema.
			return false;
		}
	
		/// <summary>
		/// Determines whether the relationship collection needs to be serialized. 
		/// </summary>
		/// <returns>True if the Relations collection needs to be serialized, or False to skip the process.</returns>
		protected override bool ShouldSerializeRelations()
		{
			return false;
		}

		#region XmlSchemaProvider
		/// <summary> 
		/// Read the full XML schema into our object in order to be able to use
		/// typed interfaces
		/// </summary>
		protected override void ReadXmlSerializable(XmlReader reader)
		{
			// Reset clears the typed tables built by InitClass so the tables read below are not
			// added twice under the same name.
			this.Reset();
			DataSet tempDataSet=new DataSet();
			// The reader's schema and data are read into a plain DataSet first and then moved into
			// the typed tables.
			tempDataSet.ReadXml(reader);

			// Get the specialized tables out of the data set
			if(tempDataSet.Tables[DataSourceTable]!=null)
				Tables.Add(new DataSourceDataTable(tempDataSet.Tables[DataSourceTable]));

			if(tempDataSet.Tables[QueryParamsTable]!=null)
				Tables.Add(new QueryParamsDataTable(tempDataSet.Tables[QueryParamsTable]));

			if(tempDataSet.Tables[QueryResultsTable]!=null)
				Tables.Add(new QueryResultsDataTable(tempDataSet.Tables[QueryResultsTable]));

			if(tempDataSet.Tables[QueriesTable]!=null)
				Tables.Add(new QueriesDataTable(tempDataSet.Tables[QueriesTable]));

			this.DataSetName=tempDataSet.DataSetName;
			this.Prefix=tempDataSet.Prefix;
			this.Namespace=tempDataSet.Namespace;
			this.Locale=tempDataSet.Locale;
			this.CaseSensitive=tempDataSet.CaseSensitive;
			this.EnforceConstraints=tempDataSet.EnforceConstraints;
			this.Merge(tempDataSet,false,System.Data.MissingSchemaAction.Add);
			InitVars();
		}
		/// <summary> 
		/// Return the schema with the partial data in order to be able to use typed interfaces
		/// </summary>
		protected override XmlSchema GetSchemaSerializable()
		{
			MemoryStream memoryStream=new MemoryStream();
			// The schema is written to memory and read back because the override must return an
			// XmlSchema object.
			WriteXmlSchema(new XmlTextWriter(memoryStream,null));
			memoryStream.Position=0;
			return XmlSchema.Read(new XmlTextReader(memoryStream),null);
		}
		
		internal void InitVars()
		{
			tableDataSource=((DataSourceDataTable)(this.Tables[DataInterfaceDefinition.DataSourceTable]));
			if(tableDataSource!=null)  
			{
				tableDataSource.InitVars();
			}
			tableQueryParams=((QueryParamsDataTable)(this.Tables[DataInterfaceDefinition.QueryParamsTable]));
			if(tableQueryParams!=null)  
			{
				tableQueryParams.InitVars();
			}
			tableQueryResults=((QueryResultsDataTable)(this.Tables[DataInterfaceDefinition.QueryResultsTable]));
			if(tableQueryResults!=null)  
			{
				tableQueryResults.InitVars();
			}
			tableQueries=((QueriesDataTable)(this.Tables[DataInterfaceDefinition.QueriesTable]));
			if(tableQueries!=null)  
			{
				tableQueries.InitVars();
			}
			// Relation names must match those given in InitClass; the fields stay null when a
			// loaded set lacks them.
			relationQueriesQueryParams=this.Relations["QueriesQueryParams"];
			relationQueriesQueryResults=this.Relations["QueriesQueryResults"];
		}
		
		private void InitClass()
		{
			DataSetName="DataInterfaceDefinition";
			Prefix="";
			Namespace=@"http://tempuri.org/DidTables.xsd";
			// A fixed en-US locale keeps comparisons and formatting the same on every machine.
			Locale=new System.Globalization.CultureInfo("en-US");
			CaseSensitive=false;
			EnforceConstraints=true;
			this.tableDataSource=new DataSourceDataTable();
			base.Tables.Add(this.tableDataSource);
			this.tableQueryParams=new QueryParamsDataTable();
			base.Tables.Add(this.tableQueryParams);
			this.tableQueryResults=new QueryResultsDataTable();
			base.Tables.Add(this.tableQueryResults);
			this.tableQueries=new QueriesDataTable();
			base.Tables.Add(this.tableQueries);
			ForeignKeyConstraint fkc;
			fkc=new ForeignKeyConstraint("QueriesQueryParams",new DataColumn[]{this.tableQueries.QueryNameColumn},new DataColumn[]{this.tableQueryParams.QueryNameColumn});
			this.tableQueryParams.Constraints.Add(fkc);
			// AcceptRejectRule.None means accepting or rejecting changes on a query does not
			// cascade to its parameters or results; deletes and renames do cascade.
			fkc.AcceptRejectRule=AcceptRejectRule.None;
			fkc.DeleteRule=Rule.Cascade;
			fkc.UpdateRule=Rule.Cascade;
			fkc=new ForeignKeyConstraint("QueriesQueryResults",new DataColumn[]{this.tableQueries.QueryNameColumn},new DataColumn[]{this.tableQueryResults.QueryNameColumn});
			this.tableQueryResults.Constraints.Add(fkc);
			fkc.AcceptRejectRule=AcceptRejectRule.None;
			fkc.DeleteRule=Rule.Cascade;
			fkc.UpdateRule=Rule.Cascade;
			// Relations are added without their own constraints, since the foreign keys above are
			// already in place.
			this.relationQueriesQueryParams=new DataRelation("QueriesQueryParams",new DataColumn[]{this.tableQueries.QueryNameColumn},new DataColumn[]{this.tableQueryParams.QueryNameColumn},false);
			this.Relations.Add(this.relationQueriesQueryParams);
			this.relationQueriesQueryResults=new DataRelation("QueriesQueryResults",new DataColumn[]{this.tableQueries.QueryNameColumn},new DataColumn[]{this.tableQueryResults.QueryNameColumn},false);
			this.Relations.Add(this.relationQueriesQueryResults);
		}
		
		private bool ShouldSerializeDataSource()
		{
			return false;
		}
		
		private bool ShouldSerializeQueryParams()
		{
			return false;
		}
		
		private bool ShouldSerializeQueryResults()
		{
			return false;
		}
		
		private bool ShouldSerializeQueries()
		{
			return false;
		}
		
		private void SchemaChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
		{
			// Only removals can leave a typed field pointing at a table no longer in the set;
			// additions do not.
			if((e.Action==System.ComponentModel.CollectionChangeAction.Remove))
			{
				InitVars();
			}
		}
		#endregion//XmlSchema

		#region IDid Members

		/// <summary>
		/// Get the Did name.
		/// </summary>
		string IDid.Name
		{
			get
			{
				// Definitions that were created rather than loaded have no name and report an
				// empty string.
				if(name==null)
					return "";
				return name;
			}
		}

		/// <summary>
		/// Get the properties of the Did.
		/// </summary>
		NameValueCollection IDid.Properties
		{
			get
			{
				DataSourceDataTable table=this.DataSource;
				if(table==null)
					return new NameValueCollection(0);
				NameValueCollection output=new NameValueCollection(table.Rows.Count);
				foreach(DataSourceRow row in table)
				{
					// Add keeps duplicate property names as several values under one key.
					output.Add(row.Property,row.Value);
				}
				return output;
			}
		}

		/// <summary>
		/// Get the queries of the Did.
		/// </summary>
		QueryCollection IDid.Queries
		{
			get
			{
				return new QueryCollection(this.Queries);
			}
		}

		/// <summary>
		/// Get the queries of the Did that are marked Show.
		/// </summary>
		QueryCollection IDid.VisibleQueries
		{
			get
			{
				QueryCollection output=new QueryCollection();
				foreach(IQuery query in new QueryCollection(this.Queries))
				{
					if(query.Show)
						output.Add(query);
				}
				return output;
			}
		}
		#endregion

		/// <summary>
		/// Get the DIDs path by the name.
		/// </summary>
		/// <param name="didName">The name without extension.</param>
		/// <returns>The path of the did.</returns>
		public static string GetDidPath(string didName)
		{
			// The same rule as GetPersistPath, so "x" and "x.did" name the same file.
			return GetPersistPath(didName);
		}

		/// <summary>
		/// Create a Did from an input template file.
		/// </summary>
		/// <param name="path">The path of the input template file.</param>
		/// <returns>The created Did.</returns>
		public static DataInterfaceDefinition CreateFromItf(string path)
		{
			// Construct an itf file.
			InputTemplateFile itf=new InputTemplateFile(path);

			// Construct a did.
			Type stringType=typeof(string);
			DataInterfaceDefinition did=new DataInterfaceDefinition();
			did.DataSetName=Path.GetFileNameWithoutExtension(path);
			did.Provider="Privifen.Rtd";
			did.Description=did.DataSetName + " Rtd";

			// Create the single query for this did.
			QueriesRow row=did.Queries.AddQueriesRow("RtdData",string.Empty,string.Empty,string.Empty,(int)DataCommandType.Default,-1f,true,string.Empty,true);
			// For each item in the itf create a queryResult.
			string columnName;
			foreach(InputTemplateItem item in itf)
			{
				// Get a generic name for the itf file.
				columnName=CorrectQueryResultsColumnName(did.QueryResults,"RtdData",item.Name);
				// Add the queryResult.
				did.QueryResults.AddQueryResultsRow(row,columnName,item.Name,stringType,item.Offset,item.Length);
			}

			// Accept all changes.
			did.AcceptChanges();
			// Return the processed Did.
			return did;
		}

		/// <summary>
		/// Get a column name for the query that contains only letters and digits and is not yet used.
		/// </summary>
		/// <param name="table">The query results table.</param>
		/// <param name="queryName">The name of the query.</param>
		/// <param name="columnName">The requested column name.</param>
		/// <returns>The corrected column name.</returns>
		public static string CorrectQueryResultsColumnName(QueryResultsDataTable table,string queryName,string columnName)
		{
			// Get the input value.
			string input=Regex.Replace(columnName,@"([^a-zA-Z0-9])","");

			// Look for a result with the proper name.
			QueryResultsRow query=table.FindByQueryNameColumnName(queryName,input);
			// If none exist return the original name.
			if(query==null)
				return input;

			// Look for new names.
			string recommendation;
			// Suffixes start at 2, so a repeated name like Price becomes Price2, then Price3. A
			// name made only of symbols becomes empty and then 2, 3 and so on.
			int index=2;
			while(true)
			{
				// Get the new name.
				recommendation=input + index.ToString();
				// Determine if it exists.
				query=table.FindByQueryNameColumnName(queryName,recommendation);
				// If no query was returned, a new name was found.
				if(query==null)
					return recommendation;
				index++;
			}
		}
	}
}
