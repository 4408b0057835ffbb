using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.IO;
using JaldeMex.ProcessExpert.Language;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers.InstanceGeneration;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.Vjc.Tools.ImportDataContracts;
using JaldeMex.ProcessExpert.Vjc.Tools.Mappers;
using JaldeMex.ProcessExpert.Vjc.Tools.Helpers;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
}
