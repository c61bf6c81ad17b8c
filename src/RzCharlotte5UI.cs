/*
 * Exposes one MainControl panel, built with or without a macro string, as a host plugin. Content
 * requests hand the panel the base plugin model, start initializes the panel after base startup,
 * and stop releases the panel.
 */
using System.Windows;
using System.Windows.Controls;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Configurator.Plugins;

namespace Ixtelin.Charlotte4.UI
{
    public class RzCharlotte5UI : PluginBase
    {
        private MainControl _Panel;

        public RzCharlotte5UI()
        {
            _Panel = new MainControl();
        }

        public RzCharlotte5UI(string forMacro)
        {
            _Panel = new MainControl(forMacro);
        }
        public override UserControl GetUiContent()
        {
            // The model is reassigned on every call, so each content request passes the base
            // plugin's current model to the panel.
            _Panel.PluginModelObject = base.GetSetPluginModel;
            return _Panel;
        }

        public override ICustomizeView GetCustomizeView()
        {
            // Null once OnPluginStop has released the panel.
            if (_Panel != null)
                return _Panel.GetCustomizeView;
            return null;
        }

        public override void OnPluginStart()
        {
            base.OnPluginStart();
            _Panel.InitializePlugin();
        }
        public override void OnPluginStop()
        {
            _Panel = null;
            base.OnPluginStop();
        }
        public System.Windows.Threading.Dispatcher GetDispatcher()
        {
            return _Panel.Dispatcher;
        }

        public override void OnPluginStateChanged(bool isMaximized, TabControl objtab)
        {
            base.OnPluginStateChanged(isMaximized, objtab);
        }
      
    }
}
