using System;
using System.Linq;
using QuaraNo.Cms.Entities;

namespace QuaraNo.Cms.SectionEditor.Common.Attributes
{
    /// <summary>
    /// Applies to any target, but only once per target; also inherits the base class usage.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class SectionDescriptorAttribute : ViewDescriptorAttribute
    {
        /// <summary>
        /// Overrides the base default so section editors start as EditSection unless set
        /// explicitly.
        /// </summary>
        public override eNodeViewType ViewType { get; set; } = eNodeViewType.EditSection;

        public virtual string EditorPath { get; set; }

        public SectionDescriptorAttribute() { }
    }
}
