// Stand-in for the CMS host's portal client script: only what the plug-in's inline view scripts call.
(function ($) {
    "use strict";

    const app = window.app = window.app || {};
    app.debug = false;

    // ---- helpers -------------------------------------------------------------------------------

    function getPath(obj, path) {
        return String(path).split(".").reduce((o, key) => o?.[key], obj);
    }

    function setPath(obj, path, value) {
        const keys = String(path).split(".");
        let o = obj;
        for (let i = 0; i < keys.length - 1; i++) {
            if (o[keys[i]] === null || typeof o[keys[i]] !== "object") o[keys[i]] = {};
            o = o[keys[i]];
        }
        o[keys[keys.length - 1]] = value;
    }

    // Elements of $form itself: those whose closest form is $form, not a nested form.
    function ownElements($form, selector) {
        return $form.find(selector).filter(function () { return $(this).closest("form").is($form); });
    }

    function newToken() {
        const bytes = crypto.getRandomValues(new Uint8Array(16));
        return "suid-" + Array.from(bytes, b => b.toString(16).padStart(2, "0")).join("");
    }

    // ---- settling: what is still pending since a load ---------------------------------------------
    // pending holds tokens of resolveForm / asset promises (until their then-callbacks ran) and of
    // dynamic forms (until their load event fired). A form that is still detached when the check runs
    // is ignored. When nothing is pending, the forms queued by autoLoadMore().renderData take their
    // change-tracking baseline.

    const pending = new Set(), baselineQueue = new Set();
    let settleTimer = null;

    function settle() {
        if (settleTimer) return;
        settleTimer = setTimeout(function () {
            settleTimer = null;
            for (const token of pending) {
                if (!token.el || token.el.isConnected) return;
            }
            baselineQueue.forEach(handler => handler.setHashcode());
            baselineQueue.clear();
        }, 0);
    }

    function track(promise) {
        const token = {};
        pending.add(token);
        const done = () => setTimeout(() => { pending.delete(token); settle(); }, 0);
        promise.then(done, done);
        return promise;
    }

    // ---- form handler --------------------------------------------------------------------------

    function FormHandler($form, options) {
        this.$form = $form;
        this.options = options || {};
        this.hashcode = undefined;
    }

    // The object built from the form's own [data-prop] elements, then options.onSerialize.
    FormHandler.prototype.serialize = function () {
        const data = {};
        ownElements(this.$form, "[data-prop]").each(function () {
            const value = $(this).elementValue();
            setPath(data, this.getAttribute("data-prop"), value === undefined ? null : value);
        });
        if (typeof this.options.onSerialize === "function") this.options.onSerialize(this.$form, data);
        return data;
    };

    // What the form posts: its own serialize handler when it has one, else serialize().
    FormHandler.prototype.formValue = function () {
        return this.$form.hasEvent("serialize") ? this.$form.triggerHandler("serialize") : this.serialize();
    };

    FormHandler.prototype.setHashcode = function () {
        this.hashcode = JSON.stringify(this.formValue());
        return this;
    };

    // Without a baseline there is nothing to compare with, so no changes.
    FormHandler.prototype.hasChanges = function () {
        return this.hashcode !== undefined && JSON.stringify(this.formValue()) !== this.hashcode;
    };

    FormHandler.prototype.ajax = function (options) {
        options = options || {};
        const $source = $(options.source || []).addClass("loading");
        return app.ajax({ url: options.url, data: this.formValue() }).then(function (request) {
            $source.removeClass("loading");
            return request;
        });
    };

    $.fn.formHandler = function (options) {
        const $form = this.first();
        let handler = $form.data("formHandler");
        if (!handler) {
            handler = new FormHandler($form, options);
            $form.data("formHandler", handler);
        }
        return handler;
    };

    $.fn.hasChanges = function () {
        return this.formHandler().hasChanges();
    };

    // ---- form registry -------------------------------------------------------------------------

    $.fn.registerForm = function (name, descr) {
        return this.each(function () {
            const registry = $.data(this, "portalForms") || $.data(this, "portalForms", {});
            registry[name] = descr;
        });
    };

    // Looks on the element and its ancestors; an element with a formResolver (an overlay's form)
    // continues at that element.
    $.fn.resolveForm = function (name) {
        let el = this[0], hops = 0;
        while (el && hops++ < 1000) {
            const registry = $.data(el, "portalForms");
            if (registry && registry[name]) {
                return track($.resolveAssetFormPromise(registry[name]).then(descr => $.dynamicForm(descr)));
            }
            el = $.data(el, "formResolver") || el.parentNode;
        }
        return Promise.reject(new Error("resolveForm: no form registered as '" + name + "'"));
    };

    // ---- assets --------------------------------------------------------------------------------

    const assets = {};

    function loadAsset(url, kind) {
        const href = new URL(url, document.baseURI).href;
        if (assets[href]) return assets[href];
        const present = kind === "css"
            ? $("link[href]").filter(function () { return this.href === href; }).length
            : $("script[src]").filter(function () { return this.src === href; }).length;
        if (present) return (assets[href] = Promise.resolve());

        return (assets[href] = new Promise(function (resolve, reject) {
            const el = kind === "css"
                ? $("<link rel='stylesheet'/>").attr("href", href)[0]
                : $("<script/>").attr({ type: kind === "module" ? "module" : "text/javascript", src: href }).prop("async", false)[0];
            el.onload = () => resolve();
            el.onerror = () => kind === "css" ? resolve(console.warn("Could not load " + url)) : reject(new Error("Could not load " + url));
            document.head.appendChild(el);
        }));
    }

    $.resolveAssetFormPromise = function (descr) {
        descr = descr || {};
        let chain = Promise.all((descr.Css || []).map(url => loadAsset(url, "css")));
        (descr.Scripts || []).forEach(url => { chain = chain.then(() => loadAsset(url, "script")); });
        (descr.Modules || []).forEach(url => { chain = chain.then(() => loadAsset(url, "module")); });
        return track(chain.then(() => descr));
    };

    // ---- dynamic forms -------------------------------------------------------------------------

    let waiting = [];

    // Runs after the copy's inline scripts ran: they were evaluated by jQuery when the copy was
    // appended to the document, and their $(fn) callbacks were queued before this one.
    function formAttached(entry) {
        $(function () {
            const $form = entry.$form, options = entry.options;
            try {
                if (options.data !== null && typeof options.data === "object") {
                    ownElements($form, "[data-prop]").each(function () {
                        const value = getPath(options.data, this.getAttribute("data-prop"));
                        $(this).setElementValue(value === undefined ? null : value);
                    });
                }
                if (options.formData !== undefined) $form.triggerHandler("set-datasource", [options.formData]);
                if (options.trackChanges) $form.formHandler().setHashcode();
                $form.triggerHandler("load");
            } finally {
                pending.delete(entry.token);
                settle();
            }
        });
    }

    new MutationObserver(function () {
        if (!waiting.length) return;
        waiting = waiting.filter(function (entry) {
            if (!entry.$form[0].isConnected) return true;
            formAttached(entry);
            return false;
        });
    }).observe(document.documentElement, { childList: true, subtree: true });

    $.dynamicForm = function (descr) {
        return {
            create: function (options) {
                options = options || {};
                const tokens = {};
                const html = String((descr && descr.Html) || "")
                    .replace(/suid-[0-9a-f]{32}/g, t => tokens[t] || (tokens[t] = newToken()));
                const $nodes = $($.parseHTML(html.trim(), document, true) || []);
                let $form = $nodes.filter("form").first();
                if (!$form.length) $form = $nodes.filter("*").first();
                if (!$form.length) return $form;

                $form.data("formHandler", new FormHandler($form, options));
                if (options.formResolver) $form.data("formResolver", $(options.formResolver)[0]);
                $.each(options.events || {}, (name, fn) => { $form.on(name, fn); });

                const token = { el: $form[0] };
                pending.add(token);
                waiting.push({ token: token, $form: $form, options: options });
                return $form;
            }
        };
    };

    // ---- element plugins -----------------------------------------------------------------------

    $.fn.dataSource = function () {
        return this.data("dataSource");
    };

    $.fn.setDataSource = function (value) {
        return this.each(function () {
            if (value === undefined) $.removeData(this, "dataSource");
            else $.data(this, "dataSource", value);
        });
    };

    $.fn.setElementValue = function (value) {
        return this.each(function () {
            const $el = $(this);
            if ($el.hasClass("formHandlerSerializable")) $el.trigger("set-value", [value]);
            else if ($el.is(":checkbox, :radio")) $el.prop("checked", !!value);
            else $el.val(value === undefined ? null : value);
        });
    };

    $.fn.elementValue = function () {
        const $el = this.first();
        if ($el.hasClass("formHandlerSerializable")) return $el.triggerHandler("serialize");
        if ($el.is(":checkbox, :radio")) return $el.prop("checked");
        return $el.val();
    };

    // Replaces an earlier handler set this way; clicks on an element with class disabled do nothing.
    $.fn.setClick = function (fn) {
        return this.off("click.setClick").on("click.setClick", function (event) {
            event.preventDefault();
            if (!$(this).hasClass("disabled")) return fn.apply(this, arguments);
        });
    };

    $.fn.hasEvent = function (name) {
        const events = this[0] && $._data(this[0], "events");
        return !!(events && events[name] && events[name].length);
    };

    // A handler for the element's own serialize / set-value / append, not for ones bubbling up from inside.
    function ownEvent(fn) {
        return function (event, value) {
            if (event.target !== this) return;
            event.preventDefault();
            return fn.call(this, value);
        };
    }

    const asList = v => v === null || v === undefined ? [] : Array.isArray(v) ? v : [v];

    // The toggle bar: a.toggle[data-toggle]; its value is the active toggle's number, or null.
    $.fn.buttonToggles = function () {
        return this.each(function () {
            const $bar = $(this);
            const activate = value => $bar.find("a.toggle[data-toggle]").each(function () {
                $(this).toggleClass("active", value !== null && value !== undefined && $(this).attr("data-toggle") === String(value));
            });
            $bar.addClass("formHandlerSerializable").off(".buttonToggles")
                .on("click.buttonToggles", "a.toggle[data-toggle]", function (event) {
                    event.preventDefault();
                    activate($(this).attr("data-toggle"));
                    $bar.trigger("change");
                })
                .on("serialize.buttonToggles", ownEvent(() => {
                    const value = $bar.find("a.toggle.active[data-toggle]").first().attr("data-toggle");
                    return value === undefined ? null : Number(value);
                }))
                .on("set-value.buttonToggles", ownEvent(value => { activate(value); $bar.trigger("change"); }));
        });
    };

    // One li per item; template parts are functions (item, $li) -> content, or columns { width, data: "Property" }.
    function addItem($list, template, item) {
        const $li = $("<li/>").setDataSource(item).appendTo($list);
        (template || []).forEach(function (part) {
            if (typeof part === "function") return $li.append(part.call($li[0], item, $li));
            const text = part.data ? (item && item[part.data]) : item;
            $li.append($("<span/>").css("width", part.width || "").text(text ?? ""));
        });
        return $li;
    }

    // A list editor: the value is an array of the items' data; "append" [item] adds one; li matching
    // options.skipSelectectorSerialize (default .deleted) are left out of the value.
    $.fn.itemList = function (options) {
        return this.each(function () {
            const $el = $(this);
            const me = {
                options: $.extend({ template: [], skipSelectectorSerialize: ".deleted" }, options),
                $element: $el,
                add: item => addItem($el, me.options.template, item),
                setValue: items => { $el.empty(); asList(items).forEach(me.add); },
                value: () => $el.children("li").not(me.options.skipSelectectorSerialize).toArray().map(li => $(li).dataSource())
            };
            $el.data("itemList", me).addClass("formHandlerSerializable")
                .on("serialize", ownEvent(() => me.value()))
                .on("set-value", ownEvent(me.setValue))
                .on("append", ownEvent(item => { me.add(item); $el.trigger("change"); }));
        });
    };

    // A list of at most one item (value [] or [item]). Its search button shows the form of
    // options.searchForm() (a promise of a form factory) in an overlay; that form triggers
    // "selected" [item] or "close".
    $.fn.singleItemList = function (options) {
        return this.each(function () {
            const $el = $(this);
            let value = [];
            const me = {
                options: $.extend({ template: [] }, options),
                $element: $el,
                setValue: function (v) {
                    value = asList(v).slice(0, 1);
                    $el.empty();
                    value.forEach(item => addItem($el, me.options.template, item)
                        .append($("<a href='#' class='button remove'><i class='icon-cancel'></i></a>")
                            .setClick(() => { me.setValue(null); $el.trigger("change"); })));
                    $("<li class='actions'/>").appendTo($el)
                        .append($("<a href='#' class='button search'><i class='icon-search'></i></a>").setClick(me.search));
                },
                search: function () {
                    if (typeof me.options.searchForm !== "function") return;
                    me.options.searchForm().then(factory => factory.create({
                        events: {
                            selected: function (event, item) {
                                event.preventDefault();
                                event.stopPropagation();
                                me.setValue(item);
                                $el.trigger("change");
                                $(this).overlay().close();
                            },
                            close: function (event) {
                                event.preventDefault();
                                event.stopPropagation();
                                $(this).overlay().close();
                            }
                        }
                    }).overlay({ formResolver: $el }).show());
                }
            };
            $el.data("singleItemList", me).addClass("formHandlerSerializable")
                .on("serialize", ownEvent(() => value.slice()))
                .on("set-value", ownEvent(me.setValue));
            me.setValue(null);
        });
    };

    // A plain modal around a form: overlay(options) makes it, overlay() returns the current one.
    $.fn.overlay = function (options) {
        const $form = this.first();
        let overlay = $form.data("overlay");
        if (overlay && !options) return overlay;
        if (options && options.formResolver) $form.data("formResolver", $(options.formResolver)[0]);

        const $modal = $("<div class='overlay'/>").css({ position: "fixed", inset: 0, zIndex: 1000, overflow: "auto", background: "rgba(0,0,0,.4)" });
        const $window = $("<div class='overlay-window'/>").css({ background: "#fff", margin: "5vh auto", maxWidth: "60em", padding: "1em" }).appendTo($modal);
        overlay = {
            show: () => { $window.append($form); $modal.appendTo(document.body); return overlay; },
            close: () => { $form.removeData("overlay"); $modal.remove(); return overlay; }
        };
        $form.data("overlay", overlay);
        return overlay;
    };

    // The autoload list; renderData appends one li.autoload per item and calls options.renderView.
    // The list's form takes its change baseline once the rendering has settled.
    $.fn.autoLoadMore = function (options) {
        return this.each(function () {
            const $ul = $(this);
            const autoload = {
                options: $.extend({ initialLoad: false }, options),
                $element: $ul,
                renderData: function ($list, self, items, formData) {
                    $list = $list || $ul;
                    self = self || autoload;
                    const $owner = $list.closest("form");
                    if ($owner.length) baselineQueue.add($owner.formHandler());
                    (items || []).forEach(function (item) {
                        const $li = $("<li class='autoload'/>").appendTo($list);
                        self.options.renderView.call(self, $li, item, self, formData);
                    });
                    settle();
                }
            };
            $ul.data("autoloadmore", autoload);
        });
    };

    // ---- prototypes ----------------------------------------------------------------------------

    Object.defineProperty(Array.prototype, "asOptions", {
        configurable: true, writable: true,
        value: function (o) {
            o = o || {};
            return this.map(function (item) {
                const isObject = item !== null && typeof item === "object";
                const value = isObject ? item[o.value] : item, text = isObject ? item[o.text] : item;
                return $("<option/>").attr("value", value ?? "").text(text ?? "").setDataSource(item)[0];
            });
        }
    });

    Object.defineProperty(String.prototype, "slim", {
        configurable: true, writable: true,
        value: function () { return this.trim(); }
    });

    // ---- app -----------------------------------------------------------------------------------

    // POST JSON; always resolves { response }, with { Succes: false, Error } on HTTP or network errors.
    app.ajax = function (options) {
        options = options || {};
        return fetch(options.url, {
            method: "POST", credentials: "same-origin",
            headers: { "Content-Type": "application/json", "Accept": "application/json", "X-Requested-With": "XMLHttpRequest" },
            body: JSON.stringify(options.data === undefined ? {} : options.data)
        }).then(function (res) {
            return res.text().then(function (text) {
                let json = null;
                try { json = text ? JSON.parse(text) : null; } catch (e) { json = null; }
                if (res.ok && json !== null && typeof json === "object") return { response: json, status: res.status };
                const error = (json && json.Error) || (res.ok ? "Invalid response" : (res.status + " " + (res.statusText || text.slice(0, 200))).trim());
                return { response: { Succes: false, Error: error }, status: res.status };
            });
        }, function (err) {
            return { response: { Succes: false, Error: String((err && err.message) || err) }, status: 0 };
        });
    };

    // alertBox(title, text, icon) or alertBox({ title, text, type, showCancelButton, confirmButtonText,
    // cancelButtonText }, onConfirm); resolves true on confirm, false on cancel.
    app.alertBox = function (title, text, icon) {
        const asObject = $.isPlainObject(title);
        const o = asObject ? title : { title: title, text: text, type: icon };
        const onConfirm = asObject ? text : null;
        return new Promise(function (resolve) {
            const $box = $("<div class='alert-box' role='dialog'/>").addClass(o.type ? "alert-box-" + o.type : "")
                .css({ position: "fixed", inset: 0, zIndex: 2000, display: "flex", alignItems: "center", justifyContent: "center", background: "rgba(0,0,0,.4)" });
            const $panel = $("<div class='alert-box-panel'/>").css({ background: "#fff", padding: "1.5em", minWidth: "20em", maxWidth: "40em" }).appendTo($box);
            $("<h2 class='alert-box-title'/>").text(o.title || "").appendTo($panel);
            $("<p class='alert-box-text'/>").text(o.text || "").appendTo($panel);
            const $buttons = $("<div class='alert-box-buttons'/>").appendTo($panel);
            const close = result => { $box.remove(); resolve(result); };
            if (o.showCancelButton) {
                $("<button type='button' class='cancel'/>").text(o.cancelButtonText || "Cancel").appendTo($buttons).on("click", () => close(false));
            }
            $("<button type='button' class='confirm'/>").text(o.confirmButtonText || "OK").appendTo($buttons)
                .on("click", () => { close(true); if (typeof onConfirm === "function") onConfirm(); });
            $box.appendTo(document.body);
            $box.find("button.confirm").trigger("focus");
        });
    };

    app.confirmNavigate = function (fn) {
        return app.alertBox({ title: "Unsaved changes", text: "There are unsaved changes. Discard them?",
            type: "warning", showCancelButton: true, confirmButtonText: "Discard changes" }, fn);
    };

    // Editor forms are posted with app.ajax only; Enter in a field must not submit and navigate.
    $(document).on("submit", "form.editor", event => event.preventDefault());
})(jQuery);
