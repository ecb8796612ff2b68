/*
 * Renders no markup; instead it adds the model's CSS class to the body class container kept by the
 * request's view helper. The container is created on first use and reused afterwards, so several
 * such sections within one request add up their classes.
 */
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.Portal_Views_SectionEditor_Templates_TemplateBodyClass), @"mvc.1.0.view", @"/Portal/Views/SectionEditor/Templates/TemplateBodyClass.cshtml")]
namespace AspNetCoreGeneratedDocument
{
    using global::Microsoft.AspNetCore.Mvc;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;

    /// <summary>
    /// Describes this view as a section with an identifier, a display label and the path of its
    /// editor form.
    /// </summary>
    [QuaraNo.Cms.SectionEditor.Common.Attributes.SectionDescriptorAttribute(UID="68CB42E8-4005-4FA4-A578-D48FE9F53F12", Label="Body class", EditorPath="~/Portal/Views/SectionEditor/Forms/TemplateBodyClass.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"a06ff26f1e7ec00ee20cc00803b9a6d17ff6b4670e7b11e25dbae47a422067cf", @"/Portal/Views/SectionEditor/Templates/TemplateBodyClass.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"b53fba091d3173b1ae37d28dff4ef6113158b99ba3fb204f69d82e160cd08d00", @"/Portal/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Portal/Views/SectionEditor/Templates/TemplateBodyClass.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Portal_Views_SectionEditor_Templates_TemplateBodyClass : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<QuaraNo.Cms.SectionEditor.Common.SectionBodyClass>
    {
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::QuaraNo.Cms.CmsRequestContext RequestContext { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<QuaraNo.Cms.SectionEditor.Common.SectionBodyClass> Html { get; private set; }
        #pragma warning disable 1998
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            string bodyClass;
            // A null `Model`, a null `Class` or an empty string all skip the block, so for example
            // `Class = ""` adds nothing.
            if ((bodyClass = Model?.Class) != null && !string.IsNullOrEmpty(bodyClass))
            {
                // The `??` assignment reuses an existing container, so a second body class section
                // adds its class to the first instead of replacing it.
                global::QuaraNo.Cms.CmsViewHelper viewHelper = global::QuaraNo.Cms.CmsRequestContextAdditionalExtensions.ViewHelper(RequestContext);
                (viewHelper.BodyClass ?? (viewHelper.BodyClass = new global::QuaraNo.Cms.Html.CssClassContainer())).Add(bodyClass);
            }
        }
        #pragma warning restore 1998
    }
}
