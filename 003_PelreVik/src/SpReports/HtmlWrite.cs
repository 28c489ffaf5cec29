/*
 * Builds an HTML report file by writing tags line by line through one StreamWriter held by the
 * instance. The constructor only stores the target path. StartDocument must succeed first, because
 * it opens the writer and emits the head. After that, tables, rows, cells, paragraphs and headings
 * are written in the order called, with text arguments placed into the markup as given.
 * EndDocument closes body and html and releases the file, and OutDocument hands a file to the
 * shell to display.
 */
using System;

using System.IO;
using System.Windows.Forms;

namespace SpReports
{
	public class HtmlWrite
	{
		/// <summary>
		/// Target path fixed at construction; StartDocument replaces any file already there.
		/// </summary>
		string FileName;
		/// <summary>
		/// Opened by StartDocument and closed by EndDocument; every other writing method uses it,
		/// so none may run before StartDocument returns true or after EndDocument.
		/// </summary>
		StreamWriter sr;

		public HtmlWrite(string flnm)
		{
			FileName=flnm;
		}

     
		/// <summary>
		/// Deletes any existing file, then creates a new UTF-8 text file, matching the charset
		/// declared in the META tag. Any exception from deletion, creation or a write goes to
		/// AddException and comes back as false instead of being thrown.
		/// </summary>
		public bool StartDocument(string title)
		{
			try
			{
				if (File.Exists(FileName))
				{
					File.Delete(FileName);
				}
				sr=File.CreateText(FileName);
				sr.WriteLine("<HTML>");
				sr.WriteLine("<HEAD>"); 
				sr.WriteLine("<TITLE>"+title+"</TITLE>");
				sr.WriteLine("<META HTTP-EQUIV=\"Content-Type\" CONTENT=\"text/html; charset=UTF-8\" xml:lang=\"ru\" >");
				sr.WriteLine("</HEAD>");
				sr.WriteLine("<BODY>");
			}
			catch(Exception e)
			{
				PelreVik.PelreVikMain.AddException(e);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Opens a full-width bordered table whose inline style sets the background colour and font
		/// family, then writes its caption; EndTable must follow the rows.
		/// </summary>
		public void StartTable(string caption,string fcolor,string font)
		{
			sr.WriteLine(string.Format("<table border width=\"100%\" CELLSPACING=0 CELLSPADDING=1 style=\"background-color: {0} ; font-family: {1};\" xml:lang=\"ru\" >",fcolor,font));
			sr.WriteLine("<CAPTION>"+caption+"</CAPTION>");
		}
		public void StartTable(string caption,string fcolor)
		{
			sr.WriteLine(string.Format("<table border width=\"100%\" CELLSPACING=0 CELLSPADDING=1 style=\"background-color: {0}\" >",fcolor));
			sr.WriteLine("<CAPTION>"+caption+"</CAPTION>");
		}
		public void StartTable(string caption)
		{
			sr.WriteLine(string.Format("<table border width=\"100%\" CELLSPACING=0 CELLSPADDING=1 >"));
			sr.WriteLine("<CAPTION>"+caption+"</CAPTION>");			
		}
		public void EndTable()
		{
			sr.WriteLine("</TABLE>");
		}
		public void StartRow()
		{
			sr.WriteLine("<TR>");
		}
		public void EndRow()
		{
			sr.WriteLine("</TR>");
		}

		/// <summary>
		/// Four left-aligned data cells between one TR pair.
		/// </summary>
		public void WriteRow4c(string str1,string str2,string str3,string str4)
		{
			StartRow();
			WriteCell(str1,HorizontalAlignment.Left);
			WriteCell(str2,HorizontalAlignment.Left);
			WriteCell(str3,HorizontalAlignment.Left);
			WriteCell(str4,HorizontalAlignment.Left);
			EndRow();
		}
		/// <summary>
		/// Same as WriteRow4c except that the first cell is right-aligned.
		/// </summary>
		public void WriteRow4gr(string str1,string str2,string str3,string str4)
		{
			StartRow();
			WriteCell(str1,HorizontalAlignment.Right);
			WriteCell(str2,HorizontalAlignment.Left);
			WriteCell(str3,HorizontalAlignment.Left);
			WriteCell(str4,HorizontalAlignment.Left);
			EndRow();
		}

		/// <summary>
		/// Five cells: the first right-aligned, the rest left-aligned.
		/// </summary>
		public void WriteRow5z(string str1,string str2,string str3,string str4,string str5)
		{
			StartRow();
			WriteCell(str1,HorizontalAlignment.Right);
			WriteCell(str2,HorizontalAlignment.Left);
			WriteCell(str3,HorizontalAlignment.Left);
			WriteCell(str4,HorizontalAlignment.Left);
			WriteCell(str5,HorizontalAlignment.Left);
			EndRow();
		}


		public void WriteRow6(string str1,string str2,string str3,string str4,string str5,string str6)
		{
			StartRow();
			WriteCell(str1,HorizontalAlignment.Left);
			WriteCell(str2,HorizontalAlignment.Left);
			WriteCell(str3,HorizontalAlignment.Left);
			WriteCell(str4,HorizontalAlignment.Left);
			WriteCell(str5,HorizontalAlignment.Left);
			WriteCell(str6,HorizontalAlignment.Left);
			EndRow();
		}

		/// <summary>
		/// Uses the one-argument WriteCell, so all seven cells are centred rather than
		/// left-aligned.
		/// </summary>
		public void WriteRow7(string str1,string str2,string str3,string str4,string str5,string str6,string str7)
		{
			StartRow();
			WriteCell(str1);
			WriteCell(str2);
			WriteCell(str3);
			WriteCell(str4);
			WriteCell(str5);
			WriteCell(str6);
			WriteCell(str7);
			EndRow();
		}

		public void WriteRow10(string str1,string str2,string str3,string str4,string str5,
			string str6,string str7,string str8,string str9,string str10)
		{
			StartRow();
			WriteCell(str1,HorizontalAlignment.Left);
			WriteCell(str2,HorizontalAlignment.Left);
			WriteCell(str3,HorizontalAlignment.Left);
			WriteCell(str4,HorizontalAlignment.Left);
			WriteCell(str5,HorizontalAlignment.Left);
			WriteCell(str6,HorizontalAlignment.Left);
			WriteCell(str7,HorizontalAlignment.Left);
			WriteCell(str8,HorizontalAlignment.Left);
			WriteCell(str9,HorizontalAlignment.Left);
			WriteCell(str10,HorizontalAlignment.Left);
			EndRow();
		}

		/// <summary>
		/// One left-aligned cell per argument, so any column count fits; with no arguments an empty
		/// TR pair is written.
		/// </summary>
		public void WriteRow(params string[] strs)
		{
			StartRow();
			foreach(string s in strs)
			{
				WriteCell(s,HorizontalAlignment.Left);
			}
			EndRow();
		}
		/// <summary>
		/// Always centred, independent of the alignment overloads below.
		/// </summary>
		public void WriteCell(string val)
		{
			sr.WriteLine("<TD DIR=LTR ALIGN=CENTER>"+val+"</TD>");
		}

		public void WriteCell(string val,HorizontalAlignment align)
		{
			WriteCell(val,align,false);
		}

		public void WriteCell(string val,HorizontalAlignment align,bool ishedercol)
		{
			WriteCell(val,align,ishedercol,1,1);
		}

		/// <summary>
		/// Maps the alignment to an ALIGN value and picks one of four shapes. With both spans at 1
		/// it writes a plain TD, or a bold TH when ishedercol is set. Otherwise it writes a TD
		/// carrying rowspan and colspan, bolded for headers. For example, rowspan 2 and colspan 1
		/// take the spanned branch.
		/// </summary>
		public void WriteCell(string val,HorizontalAlignment align,bool ishedercol,int rowspan,int colspan)
		{
			string sAlign="";
			switch (align)
			{
				case HorizontalAlignment.Center:
					sAlign+="center";break;
				case HorizontalAlignment.Left:
					sAlign+="left";break;
				case HorizontalAlignment.Right:
					sAlign+="right";break;
			}
			
			if (!ishedercol)
			{
				if(colspan==1 && rowspan==1)
					sr.WriteLine("<TD DIR=LTR ALIGN="+sAlign+">"+val+"</TD>");
				else
					sr.WriteLine(string.Format("<TD DIR=LTR ALIGN={0} rowspan=\"{1}\"colspan= \"{2}\">{3}</TD>",sAlign,rowspan,colspan,val));
			}
			else
			{
				if(colspan==1 && rowspan==1)
					sr.WriteLine("<TH DIR=LTR ALIGN="+sAlign+"><B>"+val+"</B></TH>");
				else
					sr.WriteLine(string.Format("<TD DIR=LTR ALIGN={0} rowspan=\"{1}\"colspan= \"{2}\"><B>{3}</B></TD>",sAlign,rowspan,colspan,val));
			}
		}

		public void WriteText(string val)
		{
			sr.WriteLine("<P>"+val+"</P>");
		}
		/// <summary>
		/// Wraps the text in a P element whose align attribute comes from the alignment; Center
		/// with Total gives align=center around Total.
		/// </summary>
		public void WriteText(string val,HorizontalAlignment align)
		{
			string str="<P align=";
			switch (align)
			{
				case HorizontalAlignment.Center:
					str+="center";break;
				case HorizontalAlignment.Left:
					str+="left";break;
				case HorizontalAlignment.Right:
					str+="right";break;
			}
			str=str+">"+val+"</P>";
			sr.WriteLine(str);
		}
		/// <summary>
		/// The tag name is h followed by dimension, so 2 gives h2 for both the opening and closing
		/// tag; any short is used as is.
		/// </summary>
		public void WriteHeader(string val,HorizontalAlignment align,short dimension)
		{
			string sdim="h"+dimension.ToString();
			string str="<"+sdim+" align=";
			switch (align)
			{
				case HorizontalAlignment.Center:
					str+="center";break;
				case HorizontalAlignment.Left:
					str+="left";break;
				case HorizontalAlignment.Right:
					str+="right";break;
			}
			str=str+">"+val+"</"+sdim+">";
			sr.WriteLine(str);
		}
		/// <summary>
		/// Bordered full-width table whose caption is wrapped in an hN heading, built the same way
		/// as in WriteHeader.
		/// </summary>
		public void StartTable(string caption,HorizontalAlignment align,int dimension)
		{
			sr.WriteLine("<table border width=\"100%\"  CELLSPACING=0 CELLSPADDING=1 >");
			string sdim="h"+dimension.ToString();
			string str="<CAPTION><"+sdim+" align=";
			switch (align)
			{
				case HorizontalAlignment.Center:
					str+="center";break;
				case HorizontalAlignment.Left:
					str+="left";break;
				case HorizontalAlignment.Right:
					str+="right";break;
			}
			str=str+">"+caption+"</"+sdim+"></CAPTION>";
			sr.WriteLine(str);
		}
		/// <summary>
		/// Closing the writer flushes the file; the method always returns true.
		/// </summary>
		public bool EndDocument()
		{
			sr.WriteLine("</BODY>");
			sr.WriteLine("</HTML>");
			sr.Close();
			
			return true;
		}

		/// <summary>
		/// Opens the given path, not FileName, with the program the shell associates with it. Any
		/// failure shows a message that the output program chosen in settings is not installed, and
		/// returns false.
		/// </summary>
		public bool OutDocument(string flnm)
		{
			try
			{
				System.Diagnostics.Process.Start(flnm);
			}
			catch
			{
				MessageBox.Show("Не установлена  программа для вывода, выбранная в настройках","Ошибка");
				return false;
			}
			return true;
		}
	}
}
