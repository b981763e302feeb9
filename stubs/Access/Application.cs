// Stand-in for Microsoft Access's automation objects (ProgId "Access.Application"). Access is a
// host program that can't be had here; this gives the members that the wizard's Access wrapper
// and ReportGenerator call, under Access's own names, computed from a database file. That file
// is XML that the stand-in reads whole (see Sample.mdb):
//   <Database>
//     <Report Name RecordSource HasModule>
//       <Module>the module's text</Module>
//       <Printer TopMargin BottomMargin LeftMargin RightMargin ItemsAcross ItemSizeWidth DefaultSize PaperSize />
//       <GroupLevel ControlSource />
//       <Section Index Name Height BackColor ...>  (Access's section numbers: 0 detail, 1/2 report
//         <Control ControlType Name Left Top ... />  header/footer, 3/4 page header/footer, 5/6 the
//       </Section>                                   first group's header/footer, 7/8 the next ...)
//     </Report>
//   </Database>
// Attributes carry Access's property names and values (twips, OLE colours, Access's codes); a
// missing one has Access's default. A linked picture names an image file, relative to the
// database's folder; an embedded one carries its picture as Base64 in PictureData.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Access
{
	[ProgId("Access.Application")]
	public class Application
	{
		const int acCmdCopy = 190;

		readonly List<Report> openReports = new List<Report>();

		public Application()
		{
			DoCmd = new DoCmd(this);
		}

		internal XElement Database { get; private set; }

		internal string DatabaseFolder { get; private set; }

		internal List<Report> OpenReports
		{
			get { return openReports; }
		}

		public DoCmd DoCmd { get; private set; }

		public CurrentProject CurrentProject
		{
			get { return new CurrentProject(OpenDatabase()); }
		}

		public Reports Reports
		{
			get { return new Reports(openReports); }
		}

		public void OpenCurrentDatabase(string filepath)
		{
			if (Database != null)
				throw new COMException("You already have the database open.");
			try
			{
				XElement database = XDocument.Load(filepath).Root;
				if (database.Name != "Database")
					throw new FormatException();
				Database = database;
				DatabaseFolder = Path.GetDirectoryName(Path.GetFullPath(filepath));
			}
			catch (Exception ex)
			{
				throw new COMException("Unrecognized database format '" + filepath + "'.", ex);
			}
		}

		public void CloseCurrentDatabase()
		{
			openReports.Clear();
			Database = null;
		}

		public void Quit()
		{
			CloseCurrentDatabase();
		}

		/// <summary>
		/// Only the copy command: it puts the selected embedded picture on the clipboard.
		/// </summary>
		public void RunCommand(int command)
		{
			if (command != acCmdCopy)
				throw new NotSupportedException("The Access stand-in runs only the copy command.");
			Control picture = openReports.SelectMany(r => r.Controls.All)
				.FirstOrDefault(c => c.InSelection && c.PictureData != null);
			if (picture == null)
				System.Windows.Forms.Clipboard.Clear();
			else
				System.Windows.Forms.Clipboard.SetImage(picture.PictureData);
		}

		internal XElement OpenDatabase()
		{
			if (Database == null)
				throw new COMException("There is no current database.");
			return Database;
		}
	}

	public class DoCmd
	{
		const int acViewDesign = 1;
		const int acReport = 3;

		readonly Application application;

		internal DoCmd(Application application)
		{
			this.application = application;
		}

		public void OpenReport(string reportName, int view)
		{
			if (view != acViewDesign)
				throw new NotSupportedException("The Access stand-in opens reports in design view only.");
			XElement report = application.OpenDatabase().Elements("Report")
				.FirstOrDefault(r => (string)r.Attribute("Name") == reportName);
			if (report == null)
				throw new COMException("The report name '" + reportName + "' you entered is misspelled or refers to a report that doesn't exist.");
			if (!application.OpenReports.Any(r => r.Name == reportName))
				application.OpenReports.Add(new Report(report, application));
		}

		public void Close(int objectType, string objectName, int save)
		{
			if (objectType != acReport)
				throw new NotSupportedException("The Access stand-in closes reports only.");
			application.OpenReports.RemoveAll(r => r.Name == objectName);
		}
	}

	public class CurrentProject
	{
		readonly XElement database;

		internal CurrentProject(XElement database)
		{
			this.database = database;
		}

		public AllObjects AllReports
		{
			get { return new AllObjects(database.Elements("Report").Select(r => (string)r.Attribute("Name")).ToList()); }
		}
	}

	/// <summary>
	/// The objects of one kind in the database.
	/// </summary>
	public class AllObjects
	{
		readonly List<string> names;

		internal AllObjects(List<string> names)
		{
			this.names = names;
		}

		public int Count
		{
			get { return names.Count; }
		}

		public AccessObject this[int index]
		{
			get { return new AccessObject(names[index]); }
		}
	}

	public class AccessObject
	{
		internal AccessObject(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	/// <summary>
	/// The open reports.
	/// </summary>
	public class Reports
	{
		readonly List<Report> reports;

		internal Reports(List<Report> reports)
		{
			this.reports = reports;
		}

		public Report this[string name]
		{
			get
			{
				Report report = reports.FirstOrDefault(r => r.Name == name);
				if (report == null)
					throw new COMException("The report name '" + name + "' you entered is misspelled or refers to a report that isn't open or doesn't exist.");
				return report;
			}
		}
	}
}
