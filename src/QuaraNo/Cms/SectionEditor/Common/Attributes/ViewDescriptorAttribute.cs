/*
 * Carries metadata describing a view as virtual, settable properties that subclasses can override
 * with their own defaults; the attribute itself holds no logic.
 */
using System;
using System.Linq;
using QuaraNo.Cms.Entities;

namespace QuaraNo.Cms.SectionEditor.Common.Attributes
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class ViewDescriptorAttribute : Attribute
    {
        /// <summary>
        /// Without an initializer this defaults to the enum's zero value; subclasses override the
        /// property to give a different default.
        /// </summary>
        public virtual eNodeViewType ViewType { get; set; }
        public virtual string UID { get; set; }
        public virtual string Icon { get; set; }
        public virtual string Label { get; set; }

        public virtual Type ViewModelType { get; set; }
        public virtual string ViewPath { get; set; }

        public virtual bool Dynamic { get; set; }

        public ViewDescriptorAttribute() {}
    }
}
