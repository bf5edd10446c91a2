using System;
using McScanner.Define.Objects;
using McScanner.Tools.GraphicTools;
using McScanner.Commands;
using McScanner.Tools;

namespace McScanner.Define.Forms
{
    /// <summary>
    /// Describes the current selection mode.
    /// </summary>
    public enum MouseMode
    {
        /// <summary>
        /// Pan mode
        /// </summary>
        Pan,

        /// <summary>
        /// Zoom In mode
        /// </summary>
        ZoomIn,

        /// <summary>
        /// Zoom Out mode
        /// </summary>
        ZoomOut,

        /// <summary>
        /// Dynamic Zoom mode
        /// </summary>
        DynamicZoom,

        /// <summary>
        /// Window Zoom mode
        /// </summary>
        WindowZoom
    }


    /// <summary>
    /// Describes the viewing mode.
    /// </summary>
    public enum ViewMode
    {
        /// <summary>
        /// Single page.
        /// </summary>
        SinglePage,

        /// <summary>
        /// Continued pages.
        /// </summary>
        ContinuedPage
    }
    
    /// <summary>
    /// Describes the zoom mode.
    /// </summary>
    public enum ZoomMode
    {
        /// <summary>
        /// Defines the custom zoom level.
        /// </summary>
        Scale,

        /// <summary>
        /// The report will be zoomed to fit whole page.
        /// </summary>
        WholePage,

        /// <summary>
        /// The report will be zoomed to page width.
        /// </summary>
        PageWidth
    }


    /// <summary>
    /// Provides a functionality for Visual Designer.
    /// </summary>
    public interface IMainTool
	{
        /// <summary>
        /// Sets the text in the status bar.
        /// </summary>
        /// <param name="text">Text to set.</param>
		void SetStatusText(string text);


        /// <summary>
        /// Notifys designer's host that selected control was updated.
        /// </summary>
        /// <param name="arg">Tool state to update.</param>
        void UpdateTool(MainToolArgs arg);
	}

    /// <summary>
    /// Defines a communication interface between designer's host and Visual Designer.
    /// </summary>
    public interface IMcMainService : IServiceProvider, IMeasureUnitService
    {
        /// <summary>
        /// Gets a McTemplate instance being designed.
        /// </summary>
        McTemplate Document { get; }


        /// <summary>
        /// Gets a current page.
        /// </summary>
        McPage CurrentPage { get; }


        /// <summary>
        /// Gets a selected control in the Report object model tree.
        /// </summary>
        McControl ReportControl { get; }


        /// <summary>
        /// Notifys designer's host that object's binding property was changed.
        /// </summary>
        /// <param name="component"></param>
        /// <param name="name"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        void ObjectBindingChanged(object component, string name, string oldValue, string newValue);


        /// <summary>
        /// Notifys designer's host that object property was changed.
        /// </summary>
        /// <param name="component"></param>
        /// <param name="name"></param>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        void ObjectPropertyChanged(object component, string name, object oldValue, object newValue);
    }


    /// <summary>
    /// This event handler used in After Page FormMain
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args">An arguments required by event handler.</param>
    delegate void PageOrderEventHandler(object sender, PageOrderEventArgs args);


    /// <summary>
    /// What a drag in the designer acts on. AddMouseMode starts each new control in ReSizeBR.
    /// </summary>
    internal enum DragMode
    {
        /// <summary>
        /// None is zero, so a default value means no drag.
        /// </summary>
        None = 0,
        Move,
        Copy,
        ReSizeT,
        ReSizeL,
        ReSizeR,
        ReSizeB,
        ReSizeTL,
        ReSizeTR,
        ReSizeBL,
        ReSizeBR,
        Rectangle
    }
}
