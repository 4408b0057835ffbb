/*
 * Holds what one project generation run collects: lists of pages, clusters, tag containers, server
 * events and client events, an array of entities to lock, and a flag marking the run as a project
 * generation.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    public class VjcProjectGenerationStrategy
    {
        public IList<Page> Pages { get; set; }
        public IList<Cluster> Clusters { get; set; }
        public IList<TagContainer> TagContainers { get; set; }
        public IList<ServerEvents> ServerEvents { get; set; }
        public IList<ClientEvents> ClientEvents { get; set; }
        /// <summary>
        /// The constructor leaves this array null, so callers must assign it before reading it.
        /// </summary>
        public Entity[] EntitiesToLock { get; set; }

        public bool IsProjectGeneration { get; set; }

        /// <summary>
        /// Starts each list empty so callers can add items without checking for null.
        /// </summary>
        public VjcProjectGenerationStrategy()
        {
            Pages = new List<Page>();
            Clusters = new List<Cluster>();
            TagContainers = new List<TagContainer>();
            ServerEvents = new List<ServerEvents>();
            ClientEvents = new List<ClientEvents>();
        }
    }
}
