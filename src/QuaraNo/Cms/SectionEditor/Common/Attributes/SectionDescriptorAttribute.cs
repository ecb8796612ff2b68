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
        /// Overrides the base default so section views are catalogued as Section, the type the
        /// section overview lists, unless set explicitly.
        /// </summary>
        public override eNodeViewType ViewType { get; set; } = eNodeViewType.Section;

        public virtual string EditorPath { get; set; }

        public SectionDescriptorAttribute() { }
    }
}
