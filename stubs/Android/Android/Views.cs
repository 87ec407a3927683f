// Stands in for Android.Views (Mono.Android): View, ViewGroup, Window and layout inflation from the head's Resources/layout files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public int Id { get; set; }

        public ViewStates Visibility { get; set; }

        public Drawable Background { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }

        public bool DrawingCacheEnabled { get; set; }

        public void SetBackground(Drawable background) => Background = background;

        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        /// <summary>
        /// Stores the raw specs as the measured size; Android decodes mode and size from each spec
        /// and lets the view compute its own.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            MeasuredWidth = widthMeasureSpec;
            MeasuredHeight = heightMeasureSpec;
        }

        public void Layout(int l, int t, int r, int b)
        {
            // Also overwrites the measured size, which Android's layout leaves alone.
            Width = MeasuredWidth = r - l;
            Height = MeasuredHeight = b - t;
        }

        public void Invalidate()
        {
        }

        public Bitmap GetDrawingCache(bool autoScale)
        {
            if (!DrawingCacheEnabled || Width == 0 || Height == 0)
                return null;
            // The bitmap gets only a ColorDrawable background, not the view's drawn content as
            // Android would give.
            var bitmap = Bitmap.CreateBitmap(Width, Height, Bitmap.Config.Argb8888);
            if (Background is ColorDrawable color)
                bitmap.EraseColor(color.Color);
            return bitmap;
        }

        public virtual T FindViewById<T>(int id) where T : View => Id == id ? this as T : null;
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => children[index];

        public void AddView(View child) => children.Add(child);

        public void RemoveView(View child) => children.Remove(child);

        public void RemoveAllViews() => children.Clear();

        public override T FindViewById<T>(int id) => base.FindViewById<T>(id) ?? children.Select(c => c.FindViewById<T>(id)).FirstOrDefault(v => v != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source) : this(source.Width, source.Height)
            {
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    [Flags]
    public enum WindowManagerFlags
    {
        ForceNotFullscreen = 0x00000800,
        Fullscreen = 0x00000400,
    }

    public class Window : Java.Lang.Object
    {
        public Window(Context context)
        {
            var metrics = context.Resources.DisplayMetrics;
            DecorView = new Android.Widget.FrameLayout(context);
            DecorView.Layout(0, 0, metrics.WidthPixels, metrics.HeightPixels);
        }

        public WindowManagerFlags Flags { get; private set; }

        public Android.Widget.FrameLayout DecorView { get; }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetContentView(View view)
        {
            DecorView.RemoveAllViews();
            DecorView.AddView(view);
            view.Layout(0, 0, DecorView.Width, DecorView.Height);
        }
    }

    static class LayoutInflater
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        internal static View Inflate(Context context, int layoutId)
        {
            var resource = context.GetType().Assembly.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            var name = Ids(resource, "Layout").First(f => (int)f.GetRawConstantValue() == layoutId).Name;
            var root = XDocument.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".xml")).Root;
            return Create(context, resource, root);
        }

        static IEnumerable<FieldInfo> Ids(Type resource, string kind) => resource.GetNestedType(kind).GetFields(BindingFlags.Public | BindingFlags.Static);

        static View Create(Context context, Type resource, XElement element)
        {
            var typeName = element.Name.LocalName;
            var type = typeof(View).Assembly.GetType(typeName.Contains(".") ? typeName : "Android.Widget." + typeName)
                ?? typeof(View).Assembly.GetType("Android.Views." + typeName);
            var view = (View)Activator.CreateInstance(type, context);
            var id = (string)element.Attribute(android + "id");
            if (id != null)
                view.Id = (int)Ids(resource, "Id").First(f => f.Name == id.Substring(id.IndexOf('/') + 1)).GetValue(null);
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Create(context, resource, child));
            return view;
        }
    }
}
