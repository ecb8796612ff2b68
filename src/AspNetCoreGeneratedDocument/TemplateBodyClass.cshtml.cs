/*
 * Renders an editor form with the class "editor" that holds one list item: the label and text box
 * that the Html helper builds for the model's Class property. ExecuteAsync opens a form tag-helper
 * scope, attaches a FormTagHelper and a RenderAtEndOfFormTagHelper, and runs them. If neither
 * helper set the content, it falls back to the buffered child markup as the form body. The
 * assembly attribute registers this class with the Razor runtime as the view for the listed path.
 */
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.Portal_Views_SectionEditor_Forms_TemplateBodyClass), @"mvc.1.0.view", @"/Portal/Views/SectionEditor/Forms/TemplateBodyClass.cshtml")]
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using QuaraNo.Cms.Html;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"493f69f102c9964a9c6df71981750777d205396201781f50460ae7c5d083083f", @"/Portal/Views/SectionEditor/Forms/TemplateBodyClass.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"b53fba091d3173b1ae37d28dff4ef6113158b99ba3fb204f69d82e160cd08d00", @"/Portal/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Portal/Views/SectionEditor/Forms/TemplateBodyClass.cshtml")]
    internal sealed class Portal_Views_SectionEditor_Forms_TemplateBodyClass : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<QuaraNo.Cms.SectionEditor.Common.SectionBodyClass>
    {
        /// <summary>
        /// Shared by every instance of the page. HtmlString keeps the value "editor" from being
        /// encoded again, and because it is added as a plain HTML attribute it reaches the rendered
        /// form tag unchanged.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute editorClassAttribute = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("editor"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);

        private readonly global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager scopeManager;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper formTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper renderAtEndOfFormTagHelper;

        /// <summary>
        /// Created on first use and reused after that, so every Begin and End call works on one
        /// stack of scopes. The two delegates redirect Write output into a buffer while child
        /// content is captured.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager ScopeManager
        {
            get
            {
                if (scopeManager == null)
                {
                    scopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return scopeManager;
            }
        }

        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // Begin pushes a scope for the form element and returns its context. The lambda is the
            // form's child content and does not run here; it runs only when a helper or
            // SetOutputContentAsync asks for it, so its writes land in a buffer.
            tagHelperExecutionContext = ScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "493f69f102c9964a9c6df71981750777d205396201781f50460ae7c5d083083f10823", async () =>
            {
                WriteLiteral("\n    <ul class=\"form\">\n        <li>");
                // m is the page's SectionBodyClass model, so the lambda names its Class property
                // for both the label and the text box.
                Write(Html.CmsLabelFor(m => m.Class));
                WriteLiteral("<span>");
                Write(Html.CmsTextBox(m => m.Class));
                WriteLiteral("</span></li>\n    </ul>\n");
            });
            formTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            tagHelperExecutionContext.Add(formTagHelper);
            renderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            tagHelperExecutionContext.Add(renderAtEndOfFormTagHelper);
            tagHelperExecutionContext.AddHtmlAttribute(editorClassAttribute);
            await tagHelperRunner.RunAsync(tagHelperExecutionContext);
            // If no helper replaced the form's content, SetOutputContentAsync runs the
            // child-content lambda and uses its buffered markup. Without this step the form would
            // be written without its fields.
            if (!tagHelperExecutionContext.Output.IsContentModified)
            {
                await tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(tagHelperExecutionContext.Output);
            // End pops the form scope and returns the enclosing context, which is null here
            // because no other tag-helper element surrounds the form.
            tagHelperExecutionContext = ScopeManager.End();
        }
        #pragma warning restore 1998

        /// <summary>
        /// Properties marked RazorInject are filled in by the view activator from dependency
        /// injection before ExecuteAsync runs.
        /// </summary>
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
    }
}
#pragma warning restore 1591
