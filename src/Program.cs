/*
 * Makes these namespaces visible to every file in the compilation, so other files can use their
 * types without their own using directives. Because both System.Text.Json and Newtonsoft.Json are
 * imported, a name defined in both, such as JsonSerializer, is ambiguous when written unqualified
 * and must be qualified with its namespace. Removing any line here can break files that rely on
 * it, even though this file uses none of them.
 */
global using global::QuaraNo.Cms;
global using global::System;
global using global::System.Collections;
global using global::System.Collections.Generic;
global using global::System.ComponentModel;
global using global::System.ComponentModel.DataAnnotations;
global using global::System.Data;
global using global::System.Diagnostics;
global using global::System.Globalization;
global using global::System.IO;
global using global::System.Linq;
global using global::System.Linq.Expressions;
global using global::System.Net.Http;
global using global::System.Reflection;
global using global::System.Runtime.ExceptionServices;
global using global::System.Runtime.Serialization;
global using global::System.Security.Claims;
global using global::System.Security.Principal;
global using global::System.Text.Encodings.Web;
global using global::System.Text.Json;
global using global::System.Threading;
global using global::System.Threading.Tasks;
global using global::System.Xml.Serialization;
global using global::QuaraNo.Common;
global using global::QuaraNo.Common.Caching;
global using global::QuaraNo.Common.Extensions;
global using global::QuaraNo.Common.Imaging;
global using global::QuaraNo.Cms.Validation;
global using global::QuaraNo.Cms;
global using global::QuaraNo.Cms.SectionEditor;
global using global::QuaraNo.Cms.SectionEditor.Common;
global using global::Microsoft.AspNetCore.Http;
global using global::Microsoft.AspNetCore.Http.Connections;
global using global::Microsoft.AspNetCore.Html;
global using global::Microsoft.AspNetCore.Hosting;
global using global::Microsoft.AspNetCore.Mvc;
global using global::Microsoft.AspNetCore.Mvc.ViewFeatures;
global using global::Microsoft.AspNetCore.Mvc.Rendering;
global using global::Microsoft.AspNetCore.Mvc.ModelBinding;
global using global::Microsoft.Extensions.Configuration;
global using global::Microsoft.Extensions.DependencyInjection;
global using global::Microsoft.Extensions.Logging.Abstractions;
global using global::Microsoft.Extensions.Logging;
global using global::Newtonsoft.Json;
global using System.Threading.Channels;

/// <summary>
/// Declares no members, and since it is not partial, no other file can add any.
/// </summary>
internal class Program
{
}
