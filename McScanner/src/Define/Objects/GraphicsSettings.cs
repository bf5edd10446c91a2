/*
 * Holds four GDI+ rendering-quality choices (compositing, interpolation, smoothing, text hint);
 * each property carries Stored(StoredModes.Value), so MetaType's scan for that attribute collects
 * them, and IsDefault reports whether all four still hold their declared defaults.
 */
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using McScanner.Tools;

namespace McScanner.Define.Objects
{
	/// <summary>
	/// Rendering quality settings
	/// </summary>
	[TypeConverter(typeof (UniTypeConverter))]
	public class GraphicsSettings : Atom
	{
		private CompositingQuality compositingQuality= CompositingQuality.Default;
		private InterpolationMode interpolationMode= InterpolationMode.Default;
		private SmoothingMode smoothingMode= SmoothingMode.Default;
		private TextRenderingHint textRenderingHint = TextRenderingHint.SystemDefault;

		public GraphicsSettings()
		{
		}
		
		/// <summary>
		/// Copy constructor; it reads through the public getters, so a null argument throws
		/// NullReferenceException.
		/// </summary>
		public GraphicsSettings(GraphicsSettings settings)
		{
			interpolationMode = settings.InterpolationMode;
			compositingQuality = settings.CompositingQuality;
			smoothingMode = settings.SmoothingMode;
			textRenderingHint = settings.TextRenderingHint;
		}

		[DefaultValue(CompositingQuality.Default), Stored(StoredModes.Value)]
		public CompositingQuality CompositingQuality
		{
			get { return compositingQuality; }
			set
			{
				compositingQuality = value;
				// The Invalid member is mapped back to Default, so the field never holds Invalid;
				// InterpolationMode and SmoothingMode do the same, while TextRenderingHint has no
				// such member and is stored as given.
				if (compositingQuality == CompositingQuality.Invalid)
					compositingQuality = CompositingQuality.Default;
			}
		}

		[DefaultValue(InterpolationMode.Default), Stored(StoredModes.Value)]
		public InterpolationMode InterpolationMode
		{
			get { return interpolationMode; }
			set
			{
				interpolationMode = value;
				if (interpolationMode == InterpolationMode.Invalid)
					interpolationMode = InterpolationMode.Default;
			}
		}

		[DefaultValue(SmoothingMode.Default), Stored(StoredModes.Value)]
		public SmoothingMode SmoothingMode
		{
			get { return smoothingMode; }
			set
			{
				smoothingMode = value;
				if (smoothingMode == SmoothingMode.Invalid)
					smoothingMode = SmoothingMode.Default;
			}
		}

		[DefaultValue(TextRenderingHint.SystemDefault), Stored(StoredModes.Value)]
		public TextRenderingHint TextRenderingHint
		{
			get { return textRenderingHint; }
			set
			{
				textRenderingHint = value;
			}
		}
		
		/// <summary>
		/// Compares against the same values named in the DefaultValue attributes, so a freshly
		/// constructed instance returns true.
		/// </summary>
		internal bool IsDefault()
		{
			if (CompositingQuality != CompositingQuality.Default)
				return false;
			if (InterpolationMode != InterpolationMode.Default)
				return false;
			if (SmoothingMode != SmoothingMode.Default)
				return false;
			return (TextRenderingHint == TextRenderingHint.SystemDefault);
		}
	}
}
