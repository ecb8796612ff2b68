/*
 * Renders the page that edits the sections of one node. It registers the scripts it needs, then
 * writes a form with a filter area, a scrolling list and an inline script. Server-side values are
 * written into that script as JavaScript literals: the form's selector, six dynamic form
 * definitions, two action URLs and the alert icon names. In the browser, the filter form's load
 * event drives the page. `overview.onLoad` fetches the sections over ajax and renders each one
 * through the auto-load-more callbacks. `onRenderDone` makes the list sortable. The `serialize`
 * handler turns the list back into `PkNode` plus `Sections`, numbered by their order on screen.
 * Save posts that result and then triggers a refresh.
 */
[assembly: global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemAttribute(typeof(AspNetCoreGeneratedDocument.Portal_Views_SectionEditor_SectionEditor), @"mvc.1.0.view", @"/Portal/Views/SectionEditor/SectionEditor.cshtml")]
namespace AspNetCoreGeneratedDocument
{
    using global::Microsoft.AspNetCore.Mvc;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using global::QuaraNo.Cms;

    /// <summary>
    /// These attributes record SHA-256 checksums of the view and its imports file, so the Razor
    /// runtime can tell whether those sources changed after this class was built.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"e7ec4742c8cd0778e68efb21f80ebbb2d4a1254a916fc8ecc01b54d5bf935642", @"/Portal/Views/SectionEditor/SectionEditor.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"Sha256", @"b53fba091d3173b1ae37d28dff4ef6113158b99ba3fb204f69d82e160cd08d00", @"/Portal/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Portal/Views/SectionEditor/SectionEditor.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Portal_Views_SectionEditor_SectionEditor : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<QuaraNo.Cms.Nodes.NodeModel>
    {
        /// <summary>
        /// Static attribute values shared by every render: `_0` supplies the script tag's `type`
        /// and `ScriptTagHelper.Type`, and `_1` puts `class="editor"` on the outer form.
        /// </summary>
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_0 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("type", (object)"text/javascript", global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        private static readonly global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute __tagHelperAttribute_1 = new global::Microsoft.AspNetCore.Razor.TagHelpers.TagHelperAttribute("class", new global::Microsoft.AspNetCore.Html.HtmlString("editor"), global::Microsoft.AspNetCore.Razor.TagHelpers.HtmlAttributeValueStyle.DoubleQuotes);
        /// <summary>
        /// Holds the current tag helper scope. `Begin` replaces it and `End` restores the enclosing
        /// one, so the nested script scope must end before the form's helpers are added to it
        /// further down.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperExecutionContext __tagHelperExecutionContext;
        /// <summary>
        /// Runs the processors of each tag helper scope in turn.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner __tagHelperRunner = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperRunner();
        /// <summary>
        /// Injected properties are set by view activation before `ExecuteAsync` runs; here `Html`
        /// feeds the script, form and auto-load helpers and `Url` builds the two action URLs.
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<QuaraNo.Cms.Nodes.NodeModel> Html { get; private set; }
        /// <summary>
        /// Backing field for the lazily built scope manager; it stays null until the first tag
        /// helper scope begins.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __backed__tagHelperScopeManager = null;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper;
        private global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper;
        private string __tagHelperStringValueBuffer;
        /// <summary>
        /// Built on first use with the page's start and end writing-scope delegates, so content
        /// written inside a tag helper body is captured in a buffer instead of going straight to
        /// the response.
        /// </summary>
        private global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager __tagHelperScopeManager
        {
            get
            {
                if (__backed__tagHelperScopeManager == null)
                {
                    __backed__tagHelperScopeManager = new global::Microsoft.AspNetCore.Razor.Runtime.TagHelpers.TagHelperScopeManager(StartTagHelperWritingScope, EndTagHelperWritingScope);
                }
                return __backed__tagHelperScopeManager;
            }
        }
        #pragma warning disable 1998
        /// <summary>
        /// Writes the script registrations, then opens the form scope. The form's body, including
        /// the nested script, only runs when the form's output content is requested after its
        /// helpers have run.
        /// </summary>
        public async override global::System.Threading.Tasks.Task ExecuteAsync()
        {
            Write(global::QuaraNo.Cms.Html.ScriptHtmlHelperExtensions.RegisterScript((Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper)Html, "~/Asset/script/sortable.min.js"));
            WriteLiteral("\n");
            // The flags are combined with bitwise OR, so a single call asks for both jQuery and
            // the AppUI script.
            Write(global::QuaraNo.Cms.Html.ScriptHtmlHelperExtensions.RequiresScript((Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper)Html, global::QuaraNo.Cms.eClientScript.Jquery | global::QuaraNo.Cms.eClientScript.AppUI));
            WriteLiteral("\n");
            // The delegate passed here is stored, not run, and it becomes the form's child
            // content. The long string identifies this tag helper occurrence within the view.
            __tagHelperExecutionContext = __tagHelperScopeManager.Begin("form", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "e7ec4742c8cd0778e68efb21f80ebbb2d4a1254a916fc8ecc01b54d5bf93564212103", async() => {
                // `div.filter` later receives the filter form, and `ul.overview` becomes `$ul`,
                // the list that holds one `li` per section.
                WriteLiteral("\n    <div class=\"filter\"></div>\n    \n    <div class=\"panel\">\n        <div class=\"scroll-panel\">\n            <ul class=\"overview section-editor\"></ul>\n        </div>\n    </div>\n\n    ");
                __tagHelperExecutionContext = __tagHelperScopeManager.Begin("script", global::Microsoft.AspNetCore.Razor.TagHelpers.TagMode.StartTagAndEndTag, "e7ec4742c8cd0778e68efb21f80ebbb2d4a1254a916fc8ecc01b54d5bf93564212578", async() => {
                    // The `mediaBrowserFile` plugin makes an element serializable. `serialize`
                    // returns its data source. `set-value` stores the value and rebuilds an image,
                    // a filename label and a cancel icon, and that icon sets the value back to
                    // null. `isNull` treats any falsy value as null, so a Thumbnail of "" hides
                    // both the image and the cancel icon.
                    WriteLiteral("\n        \"use strict\";\n        \n        $.fn.mediaBrowserFile = function () {\n            var isNull = function (value) {\n                return (value || null) === null;\n            }\n            \n            return $(this).each(function() {\n                $(this).addClass(\"formHandlerSerializable\")\n                    .on(\"serialize\", function (event) {\n                        event.preventDefault();\n                        return $(this).dataSource();\n                    })\n                    .on(\"set-value\", function (event, value) {\n                        event.preventDefault();\n                        app.debug && console.log(\"background.set-value\", value);\n                        var $me = $(this).setDataSource(value)\n                            .empty()\n                            .append($(\"<img/>\").toggleClass(\"hide\", isNull((value && value.Thumbnail))).attr(\"src\", (value && value.Thumbnail) || \"#\"))\n                            .append($(\"<span class='label' />\").text(value && value.Filename))\n  ");
                    WriteLiteral("                          .append($(\"<i class='icon-cancel' />\")\n                                .toggleClass(\"hide\", isNull((value && value.Thumbnail)))\n                                .setClick(function () {\n                                    event.preventDefault();\n                                    event.stopPropagation();\n                                    $(this).closest(\".formHandlerSerializable\").setElementValue(null)\n                                }));\n                    });\n            });\n        }\n        \n        $(function () {\n            const $form = $(\"");
                    // The helper's output is placed inside the quoted selector, and that selector
                    // is how the script finds `$form`.
                    Write(global::QuaraNo.Cms.Html.ScriptUIDExtensions.ScriptUID((Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper)Html, "form"));
                    // The `|| {}` fallback means `data.Id` reads as undefined rather than throwing
                    // when the form has no data source.
                    WriteLiteral("\");\n            let data = $form.dataSource() || {};\n            let $ul = $form.find(\"ul.overview\");\n            \n            $form.registerForm(\"sectionEditorFilter\", ");
                    // Each `DynamicForm` call writes a form definition as the second argument to
                    // `registerForm`, under the name that `resolveForm` uses later. Of the six
                    // registered here, only `sectionEditorFilter` and `sectionMissingForm` are
                    // resolved in this script.
                    Write(global::QuaraNo.Cms.Html.DynamicFormExtensions.DynamicForm<QuaraNo.Cms.SectionEditor.Common.SectionEditorFilter>((Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper)Html, "~/Portal/Views/SectionEditor/Forms/SectionEditorFilter.cshtml"));
                    WriteLiteral(");\n            $form.registerForm(\"sectionMissingForm\", ");
                    Write(global::QuaraNo.Cms.Html.DynamicFormExtensions.DynamicForm<object>((Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper)Html, "~/Portal/Views/SectionEditor/Forms/SectionMissingForm.cshtml"));
                    WriteLiteral(");\n            $form.registerForm(\"sectionMediaDetails\", ");
                    Write(global::QuaraNo.Cms.Html.DynamicFormExtensions.DynamicForm<QuaraNo.Cms.SectionEditor.Common.SectionMediaModel>((Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper)Html, "~/Portal/Views/SectionEditor/Forms/SectionMediaDetails.cshtml"));
                    WriteLiteral(");\n            $form.registerForm(\"mediaBrowserTabs\", ");
                    Write(global::QuaraNo.Cms.Html.DynamicFormExtensions.DynamicForm<object>((Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper)Html, "~/Portal/Views/CmsMediaLibrary/Forms/MediaBrowserTabs.cshtml"));
                    WriteLiteral(");\n            $form.registerForm(\"mediaBrowser\", ");
                    Write(global::QuaraNo.Cms.Html.DynamicFormExtensions.DynamicForm<QuaraNo.Cms.MediaBrowser.Common.MediaLibraryAutoloadModel.MediaLibraryFilter>((Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper)Html, "~/Portal/Views/CmsMediaLibrary/Forms/MediaBrowser.cshtml"));
                    WriteLiteral(");\n            $form.registerForm(\"mediaBrowserThumbnail\", ");
                    Write(global::QuaraNo.Cms.Html.DynamicFormExtensions.DynamicForm<QuaraNo.Cms.MediaBrowser.Common.MediaBrowserFileThumbnailerModel>((Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper)Html, "~/Portal/Views/CmsMediaLibrary/Forms/MediaBrowserThumbnail.cshtml"));
                    // Everything else is set up inside the filter form's `load` handler.
                    // `overview` holds the list callbacks, and `onLoad` drops any old sortable,
                    // empties the list and marks the form as loading before it requests the
                    // sections.
                    WriteLiteral(");\n\n            $form.resolveForm(\"sectionEditorFilter\").then((sectionEditorFilter) => {\n                const $sectionEditorFilter = sectionEditorFilter.create({\n                    events: {\n                        load: function (event) {\n                            event.preventDefault();\n                            event.stopPropagation();\n\n                            const $formFilter = $(this);\n                            const overview = {\n                                onLoad: function () {\n                                    overview.cleanup();\n                                    $ul.empty();\n                                    \n                                    $form.addClass(\"disabled-loading\");\n                                    app.ajax({\n                                        url: \"");
#nullable restore
#line 52 "/Portal/Views/SectionEditor/SectionEditor.cshtml"
                                        // The `default` argument only lets the expression name the
                                        // action; the node id is sent separately as `data.Id`.
                                        Write(Url.Action<global::QuaraNo.Cms.SectionEditor.Controllers.SectionEditorController>(c => c.SectionDetailsOverview(default)));

#line default
#line hidden
#nullable disable
                    // The loading class is removed before the result is checked. On failure an
                    // alert shows the server's `Error`, or a fallback text, and nothing is
                    // rendered.
                    WriteLiteral("\",\n                                        data: {\n                                            Id: data.Id\n                                        }\n                                    }).then(request => {\n                                        $form.removeClass(\"disabled-loading\");\n                                        \n                                        if (!request.response.Succes) {\n                                            app.alertBox(\"Oops\", request.response.Error || \"Er is een fout opgetreden\", \"");
#nullable restore
#line 60 "/Portal/Views/SectionEditor/SectionEditor.cshtml"
                                                                                                                      Write(QuaraNo.Cms.SweetAlertIcon.warning);

#line default
#line hidden
#nullable disable
                    // On success, `renderData` receives the Sections array, or `false` when `Data`
                    // is missing because of the `!!`, along with `FormData`. After that, the
                    // `renderDone` option is called with the response.
                    WriteLiteral(@""");
                                            return false;
                                        }
                                        
                                        const autoload = $ul.data(""autoloadmore"");
                                        autoload.renderData(
                                            $ul, 
                                            autoload, 
                                            !!request.response.Data && request.response.Data.Sections, 
                                            request.response.FormData);
                                        autoload.options && autoload.options.renderDone.call(
                                            autoload, 
                                            request.response.Data && request.response.Data.length,
                                            request.response);
                                    });
                                },
                                trashSection: function ($section) {
");
                    // `trashSection` removes the section's `li` only when the confirm callback
                    // runs. Removal is only from the page, so the section is left out of the next
                    // serialize and save.
                    WriteLiteral("                                   app.alertBox({\n                                        title: \"Remove section?\",\n                                        text: \"Removing a section can't be undone. Are you sure?\",\n                                        type: \"");
#nullable restore
#line 81 "/Portal/Views/SectionEditor/SectionEditor.cshtml"
                                         Write(QuaraNo.Cms.SweetAlertIcon.question);

#line default
#line hidden
#nullable disable
                    // `onRenderView` builds the header, holding the label, a move handle and a
                    // trash icon, and an empty `section-box`. All of this happens inside a
                    // promise, so content appears after the call returns. The first entry in
                    // `formData.Sections` whose `UID` matches `data.SectionUID` decides the
                    // editor. If there is no match or no `EditorForm`, the missing-section form is
                    // shown instead.
                    WriteLiteral(@""",
                                        showCancelButton: true,
                                        confirmButtonText: ""Remove"",
                                    }, function () {
                                        $section.remove();    
                                    });
                                    
                                },
                                onRenderView: function ($element, data, autoLoadMore, formData) {
                                    let section, $container, $bttnTrash;
                                    
                                    $form.resolveForm(""sectionMissingForm"").then(missingForm => {
                                        $element
                                            .addClass(""section-container"")
                                            .append(
                                                $(""<div/>"")
                                                    .append($(""<div class='section-header'/>"")
                                                        .append($(""<label></label>"").text(data.ViewRenderer.Label))
                                                        .append(""<div/>"")
                                                        .append($(""<i class='section-move icon-move'/>""))
                                                        .append($bttnTrash = $(""<i class='icon-trash'/>"")))
                                                    .append($container = $(""<div class='section-box' />"")));
                                        
                                        $bttnTrash.setClick(function(event) { 
                                            overview.trashSection($(this).closest(""li.section-container""));
                                        });
                                        
                                        if (!!data && !!data.SectionUID && formData && formData.Sections &&
                                            (section = formData.Sections.filter((s) => s.UID === data.SectionUID");
                    // The inline editor keeps `sectionData` in its options, and `serialize` later
                    // copies that back out. The form is bound to `data.ViewModel` and created with
                    // `trackChanges: true`.
                    WriteLiteral(").slice(0, 1)[0]) &&\n                                            section.EditorForm) \n                                        {             \n                                            $.resolveAssetFormPromise(section.EditorForm)\n                                                .then(form => {\n                                                    const $inlineForm = $.dynamicForm(form).create({\n                                                        nestedDataBinding: \"direct\",\n                                                        trackChanges: true, \n                                                        sectionData: data,\n                                                        data: data && data.ViewModel,\n                                                        formData: formData\n                                                    });\n                                                    \n                                                    $container.append($inlineForm);\n                                     ");
                    // `cleanup` destroys the previous Sortable and clears the stored reference.
                    // Without it, each call to `onRenderDone` would attach another Sortable to the
                    // same list.
                    WriteLiteral(@"           });
                                        } else {
                                            $container.append(missingForm.create({
                                                sectionData: data,
                                                data: !!data && data.ViewModel,
                                            }));
                                        }
                                    });
                                },
                                cleanup: function () {
                                    const sortable = $ul.data(""sortable"");
                                    $ul.data(""sortable"", null);
                                    sortable && sortable.destroy();
                                },
                                formData: null,
                                onRenderDone: function (cnt, response) {
                                    overview.cleanup();
                                    
                                    const sortable = ");
                    // Because of `handle`, only dragging the move icon reorders sections, and the
                    // resulting order on screen becomes each section's `Prio` when serialized.
                    WriteLiteral("Sortable.create($ul[0], {\n                                        handle: \"i.section-move\", // isTouchScreen === true ? \"i.icon-drag\" : null,\n                                        // // draggable: selector,\n                                        // onStart: function (event) {\n                                        //     // Set dragging on ul\n                                        //     // $ul.addClass(\"dragging\");\n                                        //     console.log(\"onStart\");\n                                        // },\n                                        // onEnd: function (event) {\n                                        //     // $ul.removeClass(\"dragging\"); \n                                        //     console.log(\"onEnd\");\n                                        // },\n                                        // onUpdate: function(event) {\n                                        //     // me.updateSorted($ul, group);\n                                        //     console.log(\"onUpdate");
                    // The stored Sortable is what `cleanup` destroys next time. With a response,
                    // `FormData` is cached for sections added later and pushed to the filter
                    // through `set-datasource`; called without arguments, the cache is left as it
                    // was.
                    WriteLiteral("\");\n                                        // }\n                                    });\n                                    \n                                    $ul.data(\"sortable\", sortable);\n                                    if (response){\n                                        overview.formData = response.FormData;\n                                        $formFilter.trigger(\"set-datasource\", [response.FormData]);\n                                    }\n                                }\n                            };\n                            \n                            ");
                    // The templates write the bare identifiers `$ul`, `overview.onRenderView` and
                    // `overview.onRenderDone` into the helper's output, so that output refers to
                    // these script variables by name. `InitialLoad(false)` leaves the first fetch
                    // to the `overview.onLoad()` call at the end of the handler.
                    Write(global::QuaraNo.Cms.Html.AutoLoadMoreFormExtensions.AutoLoadMoreForm<QuaraNo.Cms.SectionEditor.Common.NodeSectionDetails>((Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper)Html, item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async(__razor_template_writer) => {
                        // `PushWriter` and `PopWriter` must pair, so the template text goes to the
                        // template's writer and not to the page.
                        PushWriter(__razor_template_writer);
                        WriteLiteral("$ul");
                        PopWriter();
                    }
                    )).InitialLoad(false).OnRenderView(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async(__razor_template_writer) => {
                        PushWriter(__razor_template_writer);
                        WriteLiteral("overview.onRenderView");
                        PopWriter();
                    }
                    )).OnRenderDone(item => new global::Microsoft.AspNetCore.Mvc.Razor.HelperResult(async(__razor_template_writer) => {
                        PushWriter(__razor_template_writer);
                        WriteLiteral("overview.onRenderDone");
                        PopWriter();
                    }
                    )).Render());
                    // `serialize` builds `{ PkNode, Sections }`. It keeps only `form.editor`
                    // elements whose nearest ancestor form is `$form`, which leaves out editors
                    // nested inside a section's own forms. Each editor uses its custom `serialize`
                    // handler if it has one, otherwise its form handler. `++prio` numbers the
                    // sections from 1, so three sections on screen get Prio 1, 2 and 3.
                    WriteLiteral("\n\n                            $form.addClass(\"formHandlerSerializable\")\n                                .on(\"serialize\", function (event) {\n                                    event.preventDefault();\n                                    event.stopPropagation();\n\n                                    const $me = $(this);\n                                    const output = {\n                                        PkNode: $me.dataSource().Id,\n                                        Sections: []\n                                    };\n                                    let prio = 0;\n\n                                    output.Sections = $ul.find(\"form.editor\")\n                                        .filter(function() { return $(this).parents(\"form\").eq(0).is($form); })\n                                        .map(function () {\n                                            let $childForm = $(this), viewModel;\n\n                                            if ($childForm.hasEvent(\"serialize\")) {\n                         ");
                    // The spread makes a shallow copy, so setting `ViewModel` and `Prio` does not
                    // change the `sectionData` held in the inline form's options.
                    WriteLiteral("                       viewModel = $childForm.triggerHandler(\"serialize\");\n                                            } else {\n                                                viewModel = $childForm.formHandler().serialize();\n                                            }\n                                            \n                                            let sectionData = {...$childForm.formHandler().options.sectionData};\n                                            sectionData.ViewModel = viewModel;\n                                            sectionData.Prio = ++prio;\n                                            return sectionData;\n                                        })\n                                        .toArray();\n                                    \n                                    return output;\n                                })\n                                .on(\"set-value\", function (event, value) {\n                                    event.preventDefault();\n                           ");
                    // The `set-value` handler cancels and stops the event. The refresh button asks
                    // for confirmation before reloading only when `$form.hasChanges()` reports
                    // edits. `section-selected` ignores empty data, appends a new `li` and renders
                    // it with the cached `overview.formData`; the selected item becomes the
                    // section's `ViewRenderer`, so its `Label` heads the section.
                    WriteLiteral(@"         event.stopPropagation();
                                });
                            
                            $formFilter.find(""#bttnRefresh"").setClick(() => { 
                                // TODO: fix validation changes
                                if ($form.hasChanges()) {
                                    app.confirmNavigate(() => { overview.onLoad(); });
                                } else {
                                    overview.onLoad();    
                                }
                            });
                            
                            $formFilter.on(""section-selected"", function (event, data) {
                               event.preventDefault();
                               if (!data) return false;
                               
                               const $li = $(""<li class='autoload'/>"");
                               $ul.append($li);
                               
                               overview.onRenderView(
     ");
                    // Calling `onRenderDone()` with no response rebuilds the Sortable so the new
                    // `li` can be dragged, and keeps the cached form data. The save button is
                    // enabled only here, after all handlers are wired.
                    WriteLiteral("                              $li, \n                                   { \n                                       SectionUID: data.UID,\n                                       ViewRenderer: data \n                                   }, \n                                   $ul.data(\"autoloadmore\"), \n                                   overview.formData);\n                               overview.onRenderDone();\n                            });\n                            \n                            $formFilter.find(\"#bttnSave\").removeClass(\"disabled\").setClick(() => {\n                                const $me = $(this);\n\n                                $form.addClass(\"disabled-save\").formHandler().ajax({\n                                    source: $me,\n                                    url: \"");
#nullable restore
#line 201 "/Portal/Views/SectionEditor/SectionEditor.cshtml"
                                      Write(Url.Action<global::QuaraNo.Cms.SectionEditor.Controllers.SectionEditorController>(c => c.SectionDetailsSave(default)));

#line default
#line hidden
#nullable disable
                    // As with loading, the busy class is cleared first, and a failed save shows
                    // the server's error and stops.
                    WriteLiteral("\",\n                                }).then(request => {\n                                    $form.removeClass(\"disabled-save\");\n                                    \n                                    if (!request.response.Succes) {\n                                        app.alertBox(\"Oops\", request.response.Error || \"Er is een fout opgetreden\", \"");
#nullable restore
#line 205 "/Portal/Views/SectionEditor/SectionEditor.cshtml"
                                                                                                                      Write(QuaraNo.Cms.SweetAlertIcon.warning);

#line default
#line hidden
#nullable disable
                    // After a successful save, `setHashcode` is called on the form handler, and a
                    // refresh is triggered by clicking `#bttnRefresh`. Because `hasChanges` is
                    // consulted on each refresh click, the refresh takes the confirmation path
                    // only if `hasChanges` still reports edits after `setHashcode`. The final
                    // `overview.onLoad()` is the first fetch, and the filter is attached to
                    // `div.filter` only after `resolveForm` resolves.
                    WriteLiteral("\");\n                                        return false;\n                                    }\n                                    \n                                    $form.formHandler().setHashcode();\n                                    $formFilter.find(\"#bttnRefresh\").trigger(\"click\");\n                                });\n                            });\n                            \n                            overview.onLoad();\n                        }\n                    }\n                });\n                \n                $form.find(\"div.filter\").append($sectionEditorFilter);\n            });\n        });\n    ");
                });
                // The script helper gets its `Type` from the shared attribute and is run. If no
                // processor replaced its content, `SetOutputContentAsync` runs the body that
                // writes the script text.
                __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.ScriptTagHelper>();
                __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper);
                __Microsoft_AspNetCore_Mvc_TagHelpers_ScriptTagHelper.Type = (string)__tagHelperAttribute_0.Value;
                __tagHelperExecutionContext.AddTagHelperAttribute(__tagHelperAttribute_0);
                await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
                if (!__tagHelperExecutionContext.Output.IsContentModified)
                {
                    await __tagHelperExecutionContext.SetOutputContentAsync();
                }
                Write(__tagHelperExecutionContext.Output);
                // Ending the script scope brings back the form's context, which the lines below
                // add their helpers to.
                __tagHelperExecutionContext = __tagHelperScopeManager.End();
                WriteLiteral("\n");
            }
            );
            // The form helpers are created and added to the form context only after the body
            // delegate has been defined. `RenderAtEndOfFormTagHelper` writes any end-of-form
            // content registered while the body renders.
            __Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.FormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_FormTagHelper);
            __Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper = CreateTagHelper<global::Microsoft.AspNetCore.Mvc.TagHelpers.RenderAtEndOfFormTagHelper>();
            __tagHelperExecutionContext.Add(__Microsoft_AspNetCore_Mvc_TagHelpers_RenderAtEndOfFormTagHelper);
            // The class is added as a plain HTML attribute, not bound to a helper property.
            __tagHelperExecutionContext.AddHtmlAttribute(__tagHelperAttribute_1);
            await __tagHelperRunner.RunAsync(__tagHelperExecutionContext);
            if (!__tagHelperExecutionContext.Output.IsContentModified)
            {
                // This is where the form body, and with it the nested script, actually runs,
                // unless a helper already set the content.
                await __tagHelperExecutionContext.SetOutputContentAsync();
            }
            Write(__tagHelperExecutionContext.Output);
            // Ending the outermost scope leaves no tag helper context open when rendering
            // finishes.
            __tagHelperExecutionContext = __tagHelperScopeManager.End();
        }
        #pragma warning restore 1998
    }
}
