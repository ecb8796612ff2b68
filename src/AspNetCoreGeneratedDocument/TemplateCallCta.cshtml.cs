/*
 * Renders an editor form for a SectionCallmeCta model: a panel with a scrolling area holding two
 * list items, each the label and text box that the Html helper builds for Phonenumber and for
 * ContactForm. ExecuteAsync opens one form tag-helper scope, attaches FormTagHelper,
 * RenderAtEndOfFormTagHelper and the static class="editor" attribute, and runs them. If no helper
 * filled the form, it uses the captured child markup. The scope manager, the execution-context
 * field and the runner are shared state, and each Begin must be paired with an End.
 */
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.Portal_Views_SectionEditor_Forms_TemplateCallCta), @"mvc.1.0.view", @"/Portal/Views/SectionEditor/Forms/TemplateCallCta.cshtml")]
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using QuaraNo.Cms.Html;

    /// <summary>
    /// Checksums of the view source and of the shared imports file, which the Razor runtime uses to
    /// detect changes to those files.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"88c373c87e0c08e62b0acf6a79885f11bc550fbe64ac0fb519edf409e0f7ddfe", @"/Portal/Views/SectionEditor/Forms/TemplateCallCta.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"b53fba091d3173b1ae37d28dff4ef6113158b99ba3fb204f69d82e160cd08d00", @"/Portal/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Portal/Views/SectionEditor/Forms/TemplateCallCta.cshtml")]
    internal sealed class Portal_Views_SectionEditor_Forms_TemplateCallCta : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<QuaraNo.Cms.SectionEditor.Common.SectionCallmeCta>
    {
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute editorClassAttribute = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("editor"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);

        /// <summary>
        /// One runner is kept per page instance and reused for each scope the page opens.
        /// </summary>
        private readonly global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext tagHelperExecutionContext;
        /// <summary>
        /// Left null until ScopeManager first reads it.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager scopeManager;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper formTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper renderAtEndOfFormTagHelper;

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
            // The child-content lambda only queues markup. It runs later, inside RunAsync or
            // SetOutputContentAsync, and its writes are captured in a buffer rather than sent
            // straight to the response.
            tagHelperExecutionContext = ScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "88c373c87e0c08e62b0acf6a79885f11bc550fbe64ac0fb519edf409e0f7ddfe10809", async () =>
            {
                // WriteLiteral emits this markup as is. The label and text box calls between the
                // literals go through Write, which HTML-encodes plain strings but writes
                // IHtmlContent unchanged.
                WriteLiteral("\n    <div class=\"panel\">\n        <div class=\"scroll-panel\">\n            <ul class=\"form\">\n                <li>");
                Write(Html.CmsLabelFor(m => m.Phonenumber));
                WriteLiteral("<span>");
                Write(Html.CmsTextBox(m => m.Phonenumber));
                WriteLiteral("</span></li>\n                <li>");
                Write(Html.CmsLabelFor(m => m.ContactForm));
                WriteLiteral("<span>");
                Write(Html.CmsTextBox(m => m.ContactForm));
                WriteLiteral("</span></li>\n            </ul>\n        </div>\n    </div>\n");
            });
            formTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            tagHelperExecutionContext.Add(formTagHelper);
            renderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            tagHelperExecutionContext.Add(renderAtEndOfFormTagHelper);
            // Added as a plain HTML attribute that is bound to no helper property, so the form is
            // written with class="editor".
            tagHelperExecutionContext.AddHtmlAttribute(editorClassAttribute);
            await tagHelperRunner.RunAsync(tagHelperExecutionContext);
            // IsContentModified stays false unless a helper set the content itself. In that case
            // the buffered fields become the form body.
            if (!tagHelperExecutionContext.Output.IsContentModified)
            {
                await tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(tagHelperExecutionContext.Output);
            // End pops the form scope and returns the enclosing context, which is null because
            // there is no outer tag-helper element.
            tagHelperExecutionContext = ScopeManager.End();
        }
        #pragma warning restore 1998

        /// <summary>
        /// Filled in by the view activator from dependency injection before ExecuteAsync runs.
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
        /// <summary>
        /// Typed to SectionCallmeCta, so m in the lambdas is the page's model and each lambda names
        /// one of its properties.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<QuaraNo.Cms.SectionEditor.Common.SectionCallmeCta> Html { get; private set; }
    }
}
#pragma warning restore 1591
