/*
 * Holds the canvas and ellipse sizes for a progress bar's drawing and derives the other
 * measurements on every read. For example, a canvas of 100 and an ellipse of 20 give a view box of
 * 80, a left margin of 50 and a radius of 40.
 */
using System;

namespace TorroRia.Custom
{
    /// <summary>
    /// 进度条中绘制椭圆所用到的数据模型.
    /// </summary>
    public class ProgressBarDataModel
    {
        /// <summary>
        /// 椭圆的长度.
        /// </summary>
        public Double EclipseSize { get; set; }

        /// <summary>
        /// 画布的长度.
        /// </summary>
        public Double CanvasSize { get; set; }

        /// <summary>
        /// 进度条(Viewbox)的长度.
        /// </summary>
        public Double ViewBoxSize
        {
            get { return (System.Convert.ToDouble(CanvasSize) - System.Convert.ToDouble(EclipseSize)); }
        }

        /// <summary>
        /// 绘制椭圆时的左边距.
        /// </summary>
        public Double EclipseLeftLength
        {
            get { return (System.Convert.ToDouble(CanvasSize) / 2); }
        }

        /// <summary>
        /// 绘制椭圆时的长半径或短半径(长半径与短半径相等).
        /// </summary>
        public Double R
        {
            // This is half of ViewBoxSize, and one value serves as both radii.
            get { return ((System.Convert.ToDouble(CanvasSize) - System.Convert.ToDouble(EclipseSize)) / 2); }
        }
    }
}
