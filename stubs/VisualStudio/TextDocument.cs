// Part of the Visual Studio stand-in (see VisualStudio.cs): the text editor's document model. A
// document's text is a string; points are offsets into it that stay right when text before them
// is replaced or deleted.
using System;
using System.Collections.Generic;
using System.IO;

namespace VisualStudioStandIn
{
	/// <summary>
	/// The text of an open document.
	/// </summary>
	sealed class TextBuffer
	{
		readonly string file;
		readonly List<EditPoint> points = new List<EditPoint>();

		internal TextBuffer(string file)
		{
			this.file = file;
			Text = File.ReadAllText(file);
		}

		internal string Text { get; private set; }

		internal bool Dirty { get; private set; }

		internal EditPoint NewPoint(int offset)
		{
			var point = new EditPoint(this, offset);
			points.Add(point);
			return point;
		}

		/// <summary>
		/// Replaces length characters at start; points after them move with the text, points
		/// inside go to start.
		/// </summary>
		internal void Replace(int start, int length, string replacement)
		{
			Text = Text.Substring(0, start) + replacement + Text.Substring(start + length);
			Dirty = true;
			foreach (EditPoint point in points)
			{
				if (point.Offset >= start + length)
					point.Offset += replacement.Length - length;
				else if (point.Offset > start)
					point.Offset = start;
			}
		}

		/// <summary>
		/// The offset of the next match at or after start, or -1. Plain text; case and whole
		/// words as the flags (vsFindOptions) say. Files have no hidden text, so
		/// vsFindOptionsMatchInHiddenText changes nothing.
		/// </summary>
		internal int Find(string pattern, int flags, int start)
		{
			StringComparison comparison = (flags & (int)EnvDTE.vsFindOptions.vsFindOptionsMatchCase) != 0
				? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
			bool wholeWord = (flags & (int)EnvDTE.vsFindOptions.vsFindOptionsMatchWholeWord) != 0;
			for (int at = Text.IndexOf(pattern, start, comparison); at >= 0; at = Text.IndexOf(pattern, at + 1, comparison))
			{
				if (!wholeWord || (!IsWordCharacter(at - 1) && !IsWordCharacter(at + pattern.Length)))
					return at;
			}
			return -1;
		}

		bool IsWordCharacter(int offset)
		{
			return offset >= 0 && offset < Text.Length && (char.IsLetterOrDigit(Text[offset]) || Text[offset] == '_');
		}

		internal void Save()
		{
			File.WriteAllText(file, Text);
			Dirty = false;
		}
	}

	sealed class TextDocument
	{
		readonly TextBuffer text;

		internal TextDocument(TextBuffer text)
		{
			this.text = text;
			Selection = ComProxy.For<EnvDTE.TextSelection>(new Selection(text));
		}

		public EnvDTE.TextPoint StartPoint
		{
			get { return text.NewPoint(0).Proxy; }
		}

		public EnvDTE.TextSelection Selection { get; private set; }

		/// <summary>
		/// Replaces every match; true when there was one.
		/// </summary>
		public bool ReplacePattern(string Pattern, string Replace, int vsFindOptionsValue, ref EnvDTE.TextRanges Tags)
		{
			bool replaced = false;
			for (int at = text.Find(Pattern, vsFindOptionsValue, 0); at >= 0; at = text.Find(Pattern, vsFindOptionsValue, at + Replace.Length))
			{
				text.Replace(at, Pattern.Length, Replace);
				replaced = true;
			}
			return replaced;
		}
	}

	/// <summary>
	/// A point in a document (TextPoint and EditPoint).
	/// </summary>
	sealed class EditPoint
	{
		readonly TextBuffer text;

		internal EditPoint(TextBuffer text, int offset)
		{
			this.text = text;
			Offset = offset;
			Proxy = ComProxy.For<EnvDTE.EditPoint>(this);
		}

		internal int Offset { get; set; }

		internal EnvDTE.EditPoint Proxy { get; private set; }

		public EnvDTE.EditPoint CreateEditPoint()
		{
			return text.NewPoint(Offset).Proxy;
		}

		/// <summary>
		/// Moves this point to the start of the next match and EndPoint (a new point when none is
		/// given) to its end; false, with the points left, when there is none.
		/// </summary>
		public bool FindPattern(string Pattern, int vsFindOptionsValue, ref EnvDTE.EditPoint EndPoint, ref EnvDTE.TextRanges Tags)
		{
			int at = text.Find(Pattern, vsFindOptionsValue, Offset);
			if (at < 0)
				return false;
			Offset = at;
			if (EndPoint == null)
				EndPoint = text.NewPoint(at + Pattern.Length).Proxy;
			else
				((EditPoint)ComProxy.TargetOf(EndPoint)).Offset = at + Pattern.Length;
			return true;
		}
	}

	/// <summary>
	/// The selection: from its anchor to its active point.
	/// </summary>
	sealed class Selection
	{
		readonly TextBuffer text;
		readonly EditPoint anchor;
		readonly EditPoint active;

		internal Selection(TextBuffer text)
		{
			this.text = text;
			anchor = text.NewPoint(0);
			active = text.NewPoint(0);
		}

		public void MoveToPoint(EnvDTE.TextPoint Point, bool Extend)
		{
			active.Offset = ((EditPoint)ComProxy.TargetOf(Point)).Offset;
			if (!Extend)
				anchor.Offset = active.Offset;
		}

		/// <summary>
		/// Deletes the selected text, or Count characters after an empty selection.
		/// </summary>
		public void Delete(int Count)
		{
			int start = Math.Min(anchor.Offset, active.Offset);
			int length = anchor.Offset == active.Offset ? Math.Min(Count, text.Text.Length - start) : Math.Abs(anchor.Offset - active.Offset);
			text.Replace(start, length, "");
		}
	}
}
