using System;

namespace Chimera.Common
{
    /// <summary>A RelayCommandExt whose action takes no parameter.</summary>
    public class RelayCommand : RelayCommandExt
    {
        public RelayCommand(Action execute, Func<bool> canExecute)
            : base(parameter => execute(), canExecute)
        {
        }
    }
}
