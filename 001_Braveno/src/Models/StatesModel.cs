/*
 * Container that holds a list of StateData entries in stateData.
 */
using Braveno.APIServices.APIModel.ResponseModel;
using Braveno.ViewModel;
using System.Collections.Generic;

namespace Braveno.Models
{
    public class StatesModel :IBaseDisposable
    {
        public List<StateData> stateData { get; set; }
    }
}
