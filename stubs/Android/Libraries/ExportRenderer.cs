// Stands in for Xamarin.Forms.ExportRendererAttribute, which lives in the platform assembly (Xamarin.Forms.Platform.Android), not in Xamarin.Forms.Core.
using System;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
            Handler = handler; // the view type
            Target = target; // its renderer
        }

        public Type Handler { get; }

        public Type Target { get; }
    }
}
