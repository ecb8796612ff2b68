/*
 * Renders an editor form for a SectionChildNodeBoxes model with a Class text box and a
 * ReferenceNode list, followed by an inline script that wires that list to a search form.
 * ExecuteAsync first writes the result of Html.RequiresScript, then opens the form scope. The
 * form's child content opens a nested script scope, so two Begin/End pairs share the single
 * tagHelperExecutionContext field. The form context gets its helpers before its child content
 * runs, and the inner End hands that context back so the form can still be finished and written.
 */
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.Portal_Views_SectionEditor_Forms_TemplateChildNodeBoxes), @"mvc.1.0.view", @"/Portal/Views/SectionEditor/Forms/TemplateChildNodeBoxes.cshtml")]
#pragma warning disable 1591

namespace AspNetCoreGeneratedDocument
{
    using QuaraNo.Cms;
    using QuaraNo.Cms.Html;

    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"d084970cd968164248d385cb1980ddc3e05460b7926d5607786acac0f4e98d36", @"/Portal/Views/SectionEditor/Forms/TemplateChildNodeBoxes.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"b53fba091d3173b1ae37d28dff4ef6113158b99ba3fb204f69d82e160cd08d00", @"/Portal/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Portal/Views/SectionEditor/Forms/TemplateChildNodeBoxes.cshtml")]
    internal sealed class Portal_Views_SectionEditor_Forms_TemplateChildNodeBoxes : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<QuaraNo.Cms.SectionEditor.Common.SectionChildNodeBoxes>
    {
        /// <summary>
        /// Its string value is cast and assigned to ScriptTagHelper.Type, and the same attribute is
        /// also registered on the context as a bound attribute.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute scriptTypeAttribute = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", "text/javascript", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute editorClassAttribute = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("editor"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);

        private readonly global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext tagHelperExecutionContext;
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager scopeManager;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper formTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper renderAtEndOfFormTagHelper;
        /// <summary>
        /// Set only while the nested script scope is open inside the form's content.
        /// </summary>
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper scriptTagHelper;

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
            // Written to the page ahead of the form, outside any tag-helper scope.
            Write(Html.RequiresScript(eClientScript.WmCmsJQuery));
            WriteLiteral("\n");
            // This lambda does not run until the form helpers run or SetOutputContentAsync is
            // called below. By then the form context already holds its helpers and class
            // attribute.
            tagHelperExecutionContext = ScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "d084970cd968164248d385cb1980ddc3e05460b7926d5607786acac0f4e98d3611875", async () =>
            {
                WriteLiteral("\n    <div class=\"panel\">\n        <div class=\"scroll-panel\">\n            <ul class=\"form\">\n                <li class=\"group\">\n                    <ul>\n                        <li>");
                Write(Html.CmsLabelFor(m => m.Class));
                WriteLiteral("<span>");
                Write(Html.CmsTextBox(m => m.Class));
                WriteLiteral("</span></li>\n                        <li>");
                Write(Html.CmsLabelFor(m => m.ReferenceNode));
                WriteLiteral("<span>");
                // ReferenceNode uses Html.CmsUnsortedList instead of a text box. The script below
                // selects the element with id ReferenceNode and turns it into a single-item list.
                Write(Html.CmsUnsortedList(m => m.ReferenceNode));
                WriteLiteral("</span></li>\n                    </ul>\n                </li>\n            </ul>\n        </div>\n    </div>\n    \n    ");
                // Begin overwrites tagHelperExecutionContext with the script's context, while the
                // form context waits on the scope manager's stack.
                tagHelperExecutionContext = ScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "d084970cd968164248d385cb1980ddc3e05460b7926d5607786acac0f4e98d3613875", async () =>
                {
                    WriteLiteral("\n        \"use strict\";\n        \n        $(function () {\n            var $form = $(\"");
                    // The output of Html.ScriptUID("form") becomes the jQuery selector string that
                    // finds the form this script works on.
                    Write(Html.ScriptUID("form"));
                    WriteLiteral("\");\n\n            $form.registerForm(\"nodeReferenceEditor\", ");
                    // The output of Html.DynamicForm for the node reference editor view becomes
                    // the second argument of registerForm, under the name nodeReferenceEditor.
                    Write(Html.DynamicForm("~/Portal/Views/CmsNodes/Forms/NodeReferenceEditor.cshtml"));
                    // The list shows two columns, FkNode at 15% width and Description at 85%.
                    // searchForm calls resolveForm each time it is invoked, so the registered form
                    // is looked up at that moment rather than when the list is set up.
                    WriteLiteral(");\n            \n            $form.find(\"#ReferenceNode\")\n                .singleItemList({\n                    template: [\n                        { width: \"15%\", data: \"FkNode\" },\n                        { width: \"85%\", data: \"Description\" }\n                    ],\n                    searchForm: function () { return $form.resolveForm(\"nodeReferenceEditor\"); }\n                });\n        });\n    ");
                });
                scriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
                tagHelperExecutionContext.Add(scriptTagHelper);
                // The helper's Type property is set from the shared static attribute before the
                // runner processes it.
                scriptTagHelper.Type = (string)scriptTypeAttribute.Value;
                tagHelperExecutionContext.AddTagHelperAttribute(scriptTypeAttribute);
                await tagHelperRunner.RunAsync(tagHelperExecutionContext);
                if (!tagHelperExecutionContext.Output.IsContentModified)
                {
                    await tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(tagHelperExecutionContext.Output);
                // End pops the script scope and returns the form's context. Assigning it back is
                // required because writing the form's output afterwards reads this field.
                tagHelperExecutionContext = ScopeManager.End();
                // Written into the form's buffered content after the script element.
                WriteLiteral("\n");
            });
            formTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            tagHelperExecutionContext.Add(formTagHelper);
            renderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            tagHelperExecutionContext.Add(renderAtEndOfFormTagHelper);
            tagHelperExecutionContext.AddHtmlAttribute(editorClassAttribute);
            // Runs the form helpers. The nested script scope is opened and closed while the child
            // content executes, either inside this call or inside SetOutputContentAsync.
            await tagHelperRunner.RunAsync(tagHelperExecutionContext);
            if (!tagHelperExecutionContext.Output.IsContentModified)
            {
                await tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(tagHelperExecutionContext.Output);
            // Closes the outermost scope, which leaves the field null.
            tagHelperExecutionContext = ScopeManager.End();
        }
        #pragma warning restore 1998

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
        /// Typed to SectionChildNodeBoxes, so the lambdas resolve Class and ReferenceNode against
        /// the page's model.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<QuaraNo.Cms.SectionEditor.Common.SectionChildNodeBoxes> Html { get; private set; }
    }
}
#pragma warning restore 1591
