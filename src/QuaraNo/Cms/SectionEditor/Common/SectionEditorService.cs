/*
 * Builds, caches, renders and saves the section-based content of CMS nodes. Section descriptor
 * types found by reflection are synced into view records, then read back as a list of
 * SectionViewDescriptor whose model types and editor forms come from compiled views. That list is
 * cached with a dependency on NodeViewFields.DateModified. ViewDetails loads a node's sections
 * with their stored models turned back into typed objects, RenderAsync writes each section's
 * partial view into one string, and Save writes an edited container back as child section rows and
 * deletes those no longer listed. Loading and saving both read the descriptor list through
 * SectionViewDescriptors, so the first such call fills the cache.
 */
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using QuaraNo.Cms;
using QuaraNo.Cms.Entities;
using QuaraNo.Cms.Html;
using QuaraNo.Cms.MediaBrowser.Common;
using QuaraNo.Cms.Nodes;
using QuaraNo.Cms.Requests;
using QuaraNo.Cms.Views;
using QuaraNo.Common;
using QuaraNo.Common.Caching;
using QuaraNo.Orm;
using QuaraNo.Orm.Entities;


namespace QuaraNo.Cms.SectionEditor.Common;

public class SectionEditorService : ICacheControl, ICmsService
{
    public readonly NodeViewDescriptorService NodeViewDescriptorService;
    public readonly ICmsMediaLibraryService MediaLibraryService;
    public readonly IServiceScopeFactory ServiceScopeFactory;
    public readonly ILogger Logger;

    public SectionEditorService(NodeViewDescriptorService nodeViewDescriptorService, ICmsMediaLibraryService mediaLibraryService, IServiceScopeFactory serviceScopeFactory, ILogger<SectionEditorService> logger)
    {
        NodeViewDescriptorService = nodeViewDescriptorService;
        MediaLibraryService = mediaLibraryService;
        ServiceScopeFactory = serviceScopeFactory;
        Logger = logger;
    }

    /// <summary>
    /// Holds the descriptor list built by SectionViewDescriptors; the descriptors in it, including
    /// any EditorForm set on them, are shared by every later caller until the cache is refreshed.
    /// </summary>
    protected CacheMethodOutput<List<SectionViewDescriptor>> _sectionDescriptorsCache = new CacheMethodOutput<List<SectionViewDescriptor>>() { Dependencies = [NodeViewFields.DateModified] };

    /// <summary>
    /// Clears the cached list and rebuilds it at once, in a new DI scope under a system-account
    /// request context, so the sync and query run now and not inside the next caller's request.
    /// </summary>
    public virtual void ForceUpdate()
    {
        using (var scope = ServiceScopeFactory.CreateScope())
        using (var requestContext = scope.CreateLocalRequestSystemAccountContext())
        {
            _sectionDescriptorsCache.ForceUpdate();
            SectionViewDescriptors(requestContext);
        }
    }

    /// <summary>
    /// Writes the sections in the order ViewDetails returns them, which is by Prio. A section that
    /// throws is logged and leaves only an HTML comment with the exception message, so the sections
    /// after it still render; a node without a section container yields an empty string.
    /// </summary>
    public virtual async Task<HtmlString> RenderAsync(IHtmlHelper<ViewNodeModel> htmlHelper, CmsRequestContext requestContext, ViewNodeModel model)
    {
        if (model?.Node?.Id == null)
        {
            throw new ArgumentNullException("Invalid node");
        }

        var containerModel = ViewDetails(requestContext, model.Node.Id.Value);
        var sections = containerModel?.Sections;

        if (sections != null)
        {
            using (var writer = new StringWriter())
            {
                foreach (var s in sections)
                {
                    try
                    {
                        if (Logger?.IsEnabled(LogLevel.Debug) ?? false)
                        {
                            Logger?.LogDebug("Render partial view " + s.ViewRenderer.ViewPath);
                        }
                        
                        // A section with no stored model whose view expects ViewNodeModel receives
                        // the page's own model; every other section gets its rehydrated model,
                        // which may be null.
                        var viewModel = s.ViewModel == null && s.ViewRenderer.ViewModelType == typeof(ViewNodeModel) ? model : s.ViewModel;

                        // Models that implement ISectionParentNodeModel are given the page node
                        // before rendering.
                        if (viewModel is ISectionParentNodeModel parentNode)
                        {
                            parentNode.ParentNode = model.Node;
                        }

                        var parsedData = await htmlHelper.PartialAsync(s.ViewRenderer.ViewPath, viewModel);
                        parsedData.WriteTo(writer, HtmlEncoder.Default);
                    }
                    catch (Exception ex)
                    {
                        Logger?.LogError(ex, ex.Message);
                        await writer.WriteAsync("\n<!-- " + ex.Message + " -->\n");
                    }
                }

                return new HtmlString(writer.ToString());
            }
        }

        return new HtmlString(string.Empty);
    }

    /// <summary>
    /// The syncs and the query run only when the cache has no valid value. Views are synced from
    /// attributes first, then section descriptors are written, and only then is the list read back,
    /// so the read sees both syncs.
    /// </summary>
    public virtual List<SectionViewDescriptor> SectionViewDescriptors(CmsRequestContext requestContext)
    {
        return _sectionDescriptorsCache.GetObject(() =>
        {
            using (var entityHelper = EntityHelper.Create())
            {
                // Sync views from descriptors.
                NodeViewDescriptorService.SyncViewsFromViewAttributes(entityHelper);

                // Update the SectionViewEntity from the SectionViewDescriptor classes.
                SyncSectionViewsFromDescriptors(requestContext, entityHelper);

                // Selects overview
                return SectionOverview(requestContext, entityHelper);
            }
        });
    }

    /// <summary>
    /// Creates each type assignable to SectionViewDescriptor through its parameterless constructor
    /// and writes a Section-type view record keyed by its UID; instances whose UID is null are
    /// skipped.
    /// </summary>
    protected virtual void SyncSectionViewsFromDescriptors(CmsRequestContext requestContext, EntityHelper entityHelper)
    {
        // Lookup all section descriptors.
        var sectionViewDescriptions = TypeResolveHelper.ResolveAssignableFrom<SectionViewDescriptor>();

        
        foreach (var csd in sectionViewDescriptions)
        {
            if (Activator.CreateInstance(csd) is SectionViewDescriptor sectionDecription && sectionDecription?.UID != null)
            {
                // The lookup result, found or not, is handed to UpdateEntity together with the
                // descriptor's values.
                var entity = NodeViewDescriptorService.GetNodeViewEntityByGuid(entityHelper, sectionDecription.UID.ToString()); // Fetch to update existing.

                NodeViewDescriptorService.UpdateEntity(entityHelper, entity, eNodeViewType.Section, sectionDecription.UID, sectionDecription.Label, sectionDecription.ViewPath, sectionDecription.EditorPath, sectionDecription.ViewModelType);
            }
        }

        // System Section view for partial sections
        var sectionViewGuid = new Guid("07c28a74-9f70-4102-934b-9eed93795035");
        // The shared section view record under this fixed Guid is fetched, or created with
        // DateCreated set, and is overwritten on every sync as a Views-type record using
        // ViewNodeModel.
        var sectionViewEntity = entityHelper.FetchEntity<NodeViewEntity>(NodeViewFields.Guid == sectionViewGuid) ?? new NodeViewEntity() { DateCreated = DateTime.Now };
        NodeViewDescriptorService.UpdateEntity(entityHelper, sectionViewEntity, eNodeViewType.Views, sectionViewGuid, "Section view", "~/Portal/Views/SectionEditor/Views/SectionView.cshtml", null, typeof(ViewNodeModel));

      
    }

    /// <summary>
    /// Reads all Section-type view rows ordered by Description. The stored model type name is
    /// resolved to a Type, or null when the column is null, and is then replaced by the model type
    /// of the compiled view at the same path.
    /// </summary>
    protected virtual List<SectionViewDescriptor> SectionOverview(CmsRequestContext requestContext, EntityHelper entityHelper)
    {
        // Fetch from database.
        var projector = EntityProjector<SectionViewDescriptor>.CreateFromModel()
            .Add(m => m.ViewModelType, (model, value) =>
            {
                var modelType = value.ByField<string>(NodeViewFields.ViewModelType);
                
                if (modelType == null)
                {
                    return null;
                }

                return TypeResolveHelper.Resolve(modelType);
            });

        var query = new Query()
            .SetTable(NodeViewFields.Table)
            .AddCondition(NodeViewFields.ViewType == eNodeViewType.Section)
            .AddField(NodeViewFields.ViewModelType)
            .AddOrder(NodeViewFields.Description)
            .AddGroupingAndFields(projector);

        var databaseList = projector.Merge(entityHelper, query);

        var viewDescriptorService = NodeViewDescriptorService.ViewDescriptorService;
        var compiledViews = viewDescriptorService.GetAllCompiledViews();

        // Sync model types for Views from compiled views. 
        return databaseList
            .Select(sec =>
            {
                try
                {
                    // Compiled view paths carry no leading tilde, so "~/Portal/Views/X.cshtml" is
                    // matched as "/Portal/Views/X.cshtml"; a descriptor with no view path is
                    // returned unchanged.
                    var matchPath = sec?.ViewPath.StartsWith("~") ?? false ? sec.ViewPath.Substring(1) : sec?.ViewPath;

                    if (string.IsNullOrEmpty(matchPath))
                    {
                        return sec;
                    }

                    var nodeView = compiledViews.FirstOrDefault(v => v.Path == matchPath);
                    // A missing compiled view sets ViewModelType to null even when the database
                    // row named a type, and that also skips the editor form below.
                    sec.ViewModelType = nodeView?.ModelType;

                    // Prepare the editor form now for later usage.
                    var editorPath = sec.EditorPath;

                    // An editor form is only prepared when both an editor path and a model type
                    // are known.
                    if (editorPath != null && sec.ViewModelType != null && !string.IsNullOrEmpty(editorPath))
                    {
                        // DynamicFormContainer needs assets as well.
                        requestContext.CollectRegisteredAsset((r, s, c, m) =>
                        {
                            var url = r.UrlHelper();
                            var runtime = requestContext.ApplicationInfo().RuntimeHash;
                            sec.EditorForm = DynamicFormHelper.Create(requestContext, sec.ViewModelType, sec.EditorPath);
                            sec.EditorForm.Scripts = s.FetchedList?.Select(u => url.Content(u) + "?v=" + runtime).ToList();
                            sec.EditorForm.Css = c.FetchedList?.Select(u => url.Content(u) + "?v=" + runtime).ToList();
                            sec.EditorForm.Modules = m.FetchedList?.Select(u => url.Content(u) + "?v=" + runtime).ToList();
                        });

                    }

                    return sec;
                }
                catch
                {
                    throw;
                }
            })
            .ToList();
    }

    /// <summary>
    /// Compares against the Guid's default hyphenated lowercase text, ignoring case: an uppercase
    /// hyphenated string matches, while a braced or hyphen-less form does not.
    /// </summary>
    protected virtual bool GuidEqual(Guid guid, string uid) => string.Equals(guid.ToString(), uid, StringComparison.InvariantCultureIgnoreCase);
    /// <summary>
    /// A null Guid never matches.
    /// </summary>
    protected virtual bool GuidEqual(Guid? guid, string uid) => guid.HasValue && string.Equals(guid.ToString(), uid, StringComparison.InvariantCultureIgnoreCase);
    /// <summary>
    /// Returns false when either side is null, so two nulls are not equal.
    /// </summary>
    protected virtual bool GuidEqual(Guid? guid, Guid? uid)
    {
        if (!guid.HasValue || !uid.HasValue)
        {
            return false;
        }

        return guid.Equals(uid);
    }

    /// <summary>
    /// Loads the section children of node fkNode, with their view, media links and media rows
    /// left-joined and ordered by Prio, grouped into one container; returns null when nothing is
    /// found. Each section's model type comes from the cached descriptor with the same view Guid,
    /// not from the database column.
    /// </summary>
    public virtual NodeSectionContainerModel ViewDetails(CmsRequestContext requestContext, uint fkNode)
    {
        using (var entityHelper = EntityHelper.Create())
        {
            var sections = SectionViewDescriptors(requestContext);

            var projector = EntityProjector<NodeSectionContainerModel>.CreateFromModel()
                .Add(m => m.Sections[0].ViewRenderer.ViewModelType, (model, values) =>
                {
                    var uid = values.ByField<Guid?>(NodeViewFields.Guid.Field);
                    var type = uid.HasValue ? sections.FirstOrDefault(s => s.UID == uid)?.ViewModelType : null;
                    return type;
                });

            var query = new Query()
                .SetTable(NodeFields.Table)
                .AddJoin(NodeViewFields.Table, JoinType.LeftJoin, NodeFields.FkView == NodeViewFields.Id)
                .AddJoin(NodeMediaFields.Table, JoinType.LeftJoin, NodeFields.Id == NodeMediaFields.FkCmsNode)
                .AddJoin(MediaLibraryFields.Table, JoinType.LeftJoin, NodeMediaFields.FkCmsMediaLibrary == MediaLibraryFields.Id)
                .AddCondition(NodeFields.PkId == fkNode & NodeFields.ContentType == eNodeContentType.Section)
                .AddOrder(NodeFields.PkId)
                .AddOrder(NodeFields.Prio)
                .AddGroupingAndFields(projector);

            return projector.Merge(entityHelper, query)
                .Select(s =>
                {
                    // Rehydrate model first otherwise thumbnails don't show up in the media browsers.
                    foreach (var section in s.Sections.Where(se => se.ViewModel != null && se.ViewRenderer?.ViewModelType != null))
                    {
                        // The stored model must be a JObject at this point; it is converted to the
                        // descriptor's model type.
                        section.ViewModel = ((JToken)(JObject)section.ViewModel).ToObject(section.ViewRenderer.ViewModelType);

                        // Some serialized view models don't have such standards as to collect media. Sync method should not be excluded as interface.
                        if (section.ViewModel is ISectionSyncMedia mediaModel)
                        {
                            // Runs after conversion, so the typed model can read the joined media
                            // rows of the section.
                            mediaModel.RestoreMedia(requestContext, section);
                        }
                    }

                    return s;
                })
                .FirstOrDefault();
        }
    }

    /// <summary>
    /// Opens its own EntityHelper for the save and disposes it afterwards.
    /// </summary>
    public virtual bool Save(CmsRequestContext requestContext, NodeSectionContainerModel container)
    {
        using (var entityHelper = EntityHelper.Create())
        {
            return Save(requestContext, entityHelper, container);
        }
    }

    /// <summary>
    /// Each container section whose SectionUID matches a known descriptor is written as a child of
    /// node PkNode, with Prio 0, 1, 2… in list order. Sections with unknown UIDs are skipped and
    /// never added to taken, so their existing rows are deleted below. Example: with three incoming
    /// sections where the middle UID is unknown, the others get Prio 0 and 1 and the middle row is
    /// removed.
    /// </summary>
    public virtual bool Save(CmsRequestContext requestContext, EntityHelper entityHelper, NodeSectionContainerModel container)
    {
        // Start transaction.
        using var transaction = entityHelper.InTransaction ? null : entityHelper.Transaction();
       
        var sections = SectionViewDescriptors(requestContext);
                var nodeEntity = entityHelper.FetchEntity<NodeEntity>(NodeFields.Id == container.PkNode);
        var existingNodeSections = entityHelper.FetchCollection<NodeEntity>(NodeFields.PkId == nodeEntity.Id & NodeFields.ContentType == eNodeContentType.Section);
        var taken = new List<NodeEntity>();
        UInt32 n = 0;

        foreach (var sectionDetails in container.Sections)
        {
            var sectionDescriptorType = sections.FirstOrDefault(s => GuidEqual(s.UID, sectionDetails.SectionUID));

            if (sectionDescriptorType != null)
            {
                // An Id no longer among the node's sections (a stale entry) is stored as a new section.
                var sectionEntity = (sectionDetails.Id.HasValue ? existingNodeSections.FirstOrDefault(s => s.Id == sectionDetails.Id) : null) ?? new NodeEntity() { 
                    PkId = nodeEntity.Id,
                    ContentType = eNodeContentType.Section,
                    DateCreated = DateTime.Now
                };

                // The same Id given twice in the container throws before anything is committed.
                if (taken.Contains(sectionEntity))
                {
                    throw new Exception("Node was already handled");
                }

                sectionEntity.SetValue(NodeFields.Label, sectionDescriptorType.Label);
                // Links the section to the view row Id that SectionOverview read for this
                // descriptor.
                sectionEntity.FkView = sectionDescriptorType.Id;
                sectionEntity.Prio = n++;
                sectionEntity.State = eNodeState.Active;

                // Create an intermediate instance of the ViewModel to avoid delete of this model from within the Section View Module.
                // If no ViewModel is passed, than fallback to the default of the current view.
                object viewModelInstance = (sectionDetails.ViewModel != null && sectionDescriptorType.ViewModelType != null && sectionDescriptorType.ViewModelType != typeof(object) && sectionDetails.ViewModel is JObject jObject && jObject.HasValues)
                    ? ((JToken)jObject).ToObject(sectionDescriptorType.ViewModelType)
                    : null;

                // A new section is stored first, so the media links it syncs point at its Id.
                if (!sectionEntity.Id.HasValue)
                {
                    sectionEntity.Save(entityHelper);
                }

                // SyncMedia works on the intermediate instance and may change it, as
                // SectionHeaderView does with Background, before that instance is serialized.
                if (viewModelInstance is ISectionSyncMedia mediaSync)
                {
                    mediaSync.SyncMedia(requestContext, entityHelper, sectionEntity);
                }

                // A missing, empty or non-JObject model, or a descriptor type that is null or
                // object, stores a null Article.
                sectionEntity.SetValue(NodeFields.Article, viewModelInstance != null ? JsonConvert.SerializeObject(viewModelInstance) : null);

                // Only changed rows are saved, and only they get a new DateModified.
                if (sectionEntity.IsDirty)
                {
                    sectionEntity.DateModified = DateTime.Now;
                    sectionEntity.Save(entityHelper);
                }

                taken.Add(sectionEntity);
            }
        }

        // taken holds the same instances fetched into existingNodeSections, so every old section
        // not kept is deleted together with its media links.
        foreach (var deletedNode in existingNodeSections.Except(taken))
        {
            entityHelper.Delete(deletedNode);
            entityHelper.DeleteEntities<NodeMediaEntity>(NodeMediaFields.FkCmsNode == deletedNode.Id);
        }

        // A transaction is only committed here when this call opened it; when the caller already
        // holds one, committing stays with the caller. One this call opened and did not commit is
        // rolled back when it is disposed.
        if (transaction != null)
        {
            entityHelper.Commit();
        }

        return true;
    }
}
