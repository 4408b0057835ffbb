/*
 * Decides, through a list of extensions, whether a model may be used in a given UI context. For
 * each model type, the first extension in list order whose IsSupported accepts the type is found,
 * cached in a Hashtable under a lock, and then asked for the answer. No extension supports a given
 * type? Then that type is not cached, is scanned again on each call, and makes
 * IsSupportedForContext throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class UiContextFilter : IUiContextFilter
    {
        private List<IUiContextFilterExtension> Extensions { get; set; }
        /// <summary>
        /// Holds only successful matches, keyed by the model's runtime Type.
        /// </summary>
        private readonly Hashtable typeToSupportedExtension = new Hashtable();

        public UiContextFilter(List<IUiContextFilterExtension> extensions)
        {
            this.Extensions = extensions;
        }

        public bool IsSupportedForContext(object model, object uiContext)
        {
            // The runtime type is used, so a null model throws NullReferenceException here.
            Type modelObjType = model.GetType();
            if (!this.IsSupported(modelObjType))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Type '{0}' is not supported.", modelObjType.Name));
            }
            // This read happens outside the lock, which Hashtable permits alongside a single
            // writer; IsSupported has just found or stored an entry.
            IUiContextFilterExtension uiContextFilterExtension = this.typeToSupportedExtension[modelObjType] as IUiContextFilterExtension;
            if (uiContextFilterExtension == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Could not find ContextFilter factory extension for '{0}'.", modelObjType.Name));
            }
            return uiContextFilterExtension.IsSupportedForContext(model, uiContext);

        }

        public bool IsSupportedForContext<T>(T model, object uiContext)
        {
            // Boxes the model and forwards it, so the lookup uses the model's runtime type rather
            // than T.
            return IsSupportedForContext((object) model, uiContext);
        }

        private bool IsSupported(Type modelObjType)
        {
            lock (typeToSupportedExtension)
            {
                if (typeToSupportedExtension[modelObjType] == null)
                {
                    // When several extensions accept a type, list order decides which one is
                    // cached.
                    IUiContextFilterExtension extension = Extensions.FirstOrDefault(vmf => vmf.IsSupported(modelObjType));
                    if (extension != null)
                    {
                        typeToSupportedExtension.Add(modelObjType, extension);
                        return true;
                    }

                    return false;
                }

                return true;
            }
        }
    }
}
