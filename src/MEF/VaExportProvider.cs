using System;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.VisualStudio.ComponentModelHost;
using Microsoft.VisualStudio.Shell;

namespace DradaVia.VisualAssist.MEF
{
    internal static class VaExportProvider
    {
        /// <summary>
        /// Finds an export of the given type in the IDE's MEF composition; false when there is
        /// none.
        /// </summary>
        internal static bool TryGetService(Type type, out object service)
        {
            service = null;
            var componentModel = Package.GetGlobalService(typeof(SComponentModel)) as IComponentModel;
            if (componentModel == null)
                return false;
            service = componentModel.DefaultExportProvider.GetExportedValues<object>(AttributedModelServices.GetContractName(type)).FirstOrDefault();
            return service != null;
        }
    }
}
