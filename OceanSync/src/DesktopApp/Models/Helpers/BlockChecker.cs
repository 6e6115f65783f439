/*
 * Builds in-memory lists of the entities that are not blocked from sync, read from an EF Core
 * context. An entity is kept only if its own BlockSync flag is false and its parent was also kept,
 * so a blocked parent also drops everything under it. The static factory makes an instance and
 * runs IndexEntities, which fills the lists in dependency order: facilities, departments, rooms,
 * generators, tubes, and virtual folders before any folder tree or template. Four helpers walk
 * parent-child trees one level at a time and stop when a level comes back empty.
 */
using Microsoft.EntityFrameworkCore;
using OceanSync.Core.Data;
using OceanSync.Core.Data.MyBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace OceanSync.DesktopApp.Models.Helpers
{
    /// <summary>
    /// Each list is null until IndexEntities has run, so instances come only from the static
    /// factory.
    /// </summary>
    public class BlockChecker
    {
        /// <summary>
        /// Virtual folders are filtered by their own flag only and act as roots for the
        /// measurement, session template and report template hierarchies.
        /// </summary>
        public List<VirtualFolder> VirtualFolders { get; set; }
        public List<Room> Rooms { get; set; }
        public List<Dept> Departments { get; set; }
        public List<Facility> Facilities { get; set; }
        public List<MeasFolder> MeasFolders { get; set; }
        public List<SessionMeas> SessionMeas { get; set; }
        public List<Generator> Generators { get; set; }
        public List<Tube> Tubes { get; set; }
        public List<UserDefEquipment> UserDefEquipments { get; set; }
        public List<SessionTemplateFolder> SessionTemplateFolders { get; set; }
        public List<SessionTemplate> SessionTemplates { get; set; }
        public List<ReportTemplateFolder> ReportTemplateFolders { get; set; }
        public List<ReportTemplate> ReportTemplates { get; set; }

        /// <summary>
        /// Private, so callers cannot get an instance whose lists are still unset.
        /// </summary>
        private BlockChecker()
        {

        }

        /// <summary>
        /// Returns the checker only after every list has been filled.
        /// </summary>
        public static async Task<BlockChecker> CreateCheckerAndIndexEntities(OceanNextDbContext dbContext)
        {
            BlockChecker blockChecker = new BlockChecker();
            await blockChecker.IndexEntities(dbContext);
            return blockChecker;
        }

        private async Task IndexEntities(OceanNextDbContext dbContext)
        {
            // Must be filled first because the folder helpers and the measurement and template
            // filters below look up parents in this list.
            this.VirtualFolders = dbContext.VirtualFolder.Where(x => !x.BlockSync).ToList();

            // Facilities are the top of the location chain and are filtered by their own flag
            // only.
            this.Facilities = dbContext.Facility.Where(x => !x.BlockSync).ToList();

            // ToList loads the whole table so the filter can run in memory against Facilities. For
            // example, a department with its flag false but a FacilityId of a blocked facility
            // finds no match in Facilities and is dropped.
            this.Departments = dbContext.Dept.ToList().Where(x => !x.BlockSync && this.Facilities.Any(f => f.Id == x.FacilityId)).ToList();

            // Depends on Departments, so a room under a dropped department is dropped too, even
            // when its facility is kept.
            this.Rooms = dbContext.Room.AsNoTracking().ToList().Where(x => !x.BlockSync && this.Departments.Any(f => f.Id == x.DepartmentId)).ToList();

            // Start of Measurements and Folder Hierarchy Management
            this.MeasFolders = PopulateNonBlockedMeasFolders(dbContext);

            // One matching branch is enough. A measurement whose RoomId points to a blocked room
            // is still kept if its FolderId matches a kept measurement folder or virtual folder. A
            // measurement with both ids empty has no parent and is kept on its own flag alone.
            this.SessionMeas = dbContext.SessionMeas.ToList().Where(x => !x.BlockSync &&
                                                         (this.Rooms.Any(f => f.Id == x.RoomId) ||
                                                          this.MeasFolders.Any(m => m.Id == x.FolderId) ||
                                                          this.VirtualFolders.Any(v => v.Id == x.FolderId) ||
                                                          (x.FolderId == Guid.Empty && x.RoomId == Guid.Empty))).ToList();

            // End of Measurements and Folder Hierarchy Management



            this.Generators = dbContext.Generator.ToList().Where(x => !x.BlockSync && this.Rooms.Any(f => f.Id == x.RoomId)).ToList();

            // Runs after Generators because a tube is kept only when its generator is in that
            // list.
            this.Tubes = dbContext.Tube.ToList().Where(x => !x.BlockSync && this.Generators.Any(f => f.Id == x.GeneratorId)).ToList();

            // Needs Rooms, Generators and Tubes already filled, since the first level of equipment
            // hangs directly under them.
            this.UserDefEquipments = PopulateNonBlockedUserDefinedEquipments(dbContext);

            // Must come before SessionTemplates, whose filter matches against this list.
            this.SessionTemplateFolders = PopulateNonBlockedSessionTemplateFolders(dbContext);

            // A template is kept if its folder is a kept template folder or a virtual folder, or
            // if it has no folder at all.
            this.SessionTemplates = dbContext.SessionTemplate.ToList().Where(x => !x.BlockSync &&
                                                                ((SessionTemplateFolders.Any(m => m.Id == x.FolderId)) ||
                                                                (VirtualFolders.Any(v => v.Id == x.FolderId)) ||
                                                                (x.FolderId == Guid.Empty))).ToList();

            // Must come before ReportTemplates, which is filtered the same way as session
            // templates.
            this.ReportTemplateFolders = PopulateNonBlockedReportTemplateFolders(dbContext);

            this.ReportTemplates = dbContext.ReportTemplate.ToList().Where(x => !x.BlockSync &&
                                                                   ((ReportTemplateFolders.Any(m => m.Id == x.FolderId)) ||
                                                                   (VirtualFolders.Any(v => v.Id == x.FolderId)) ||
                                                                   (x.FolderId == Guid.Empty))).ToList();
        }

        /// <summary>
        /// Collects equipment breadth first. The first level is equipment whose parent is a kept
        /// room, tube or generator. Each later level is the unblocked children of the previous
        /// level.
        /// </summary>
        private List<UserDefEquipment> PopulateNonBlockedUserDefinedEquipments(OceanNextDbContext dbContext)
        {
            List<UserDefEquipment> lastUdes = dbContext.UserDefEquipment.ToList().Where(x => !x.BlockSync &&
                                                   (this.Rooms.Any(f => f.Id == x.ParentId) ||
                                                    this.Tubes.Any(t => t.Id == x.ParentId) ||
                                                    this.Generators.Any(g => g.Id == x.ParentId))).ToList();
            List<UserDefEquipment> resultUdes = new List<UserDefEquipment>();
            resultUdes.AddRange(lastUdes);

            while (true)
            {
                // Each pass reloads the whole table. For example, with room R kept, equipment A
                // under R, B under A and blocked C under B, the levels are {A}, then {B}, then
                // nothing, so C is left out and anything under C is never reached.
                List<UserDefEquipment> retval = dbContext.UserDefEquipment.ToList().Where(x => !x.BlockSync &&
                                                                                    (lastUdes.Any(n => x.ParentId == n.Id))).ToList();

                // An empty level ends the walk. The result then holds every level gathered so far,
                // parents before children.
                if(!retval.Any())
                {
                    break;
                }
                else
                {
                    resultUdes.AddRange(retval);
                    // Only the newest level becomes the parent set, so each pass matches against
                    // one level, not the whole result.
                    lastUdes = retval;
                }
            }

            return resultUdes;
        }

        /// <summary>
        /// Root folders are those with an empty ParentFolderId or with a virtual folder as parent.
        /// Deeper folders are added level by level while their chain of parents stays unblocked.
        /// </summary>
        private List<MeasFolder> PopulateNonBlockedMeasFolders(OceanNextDbContext dbContext)
        {
            List<MeasFolder> lastMeasFolders = dbContext.MeasFolder.ToList().Where(x => !x.BlockSync &&
                                                    (x.ParentFolderId == Guid.Empty ||
                                                     this.VirtualFolders.Any(v => v.Id == x.ParentFolderId)
                                                     )).ToList();
            List<MeasFolder> resultMeasFolders = new List<MeasFolder>();
            resultMeasFolders.AddRange(lastMeasFolders);

            while (true)
            {
                // A folder under a blocked folder never appears in lastMeasFolders, so neither it
                // nor its subtree is kept.
                List<MeasFolder> retval = dbContext.MeasFolder.ToList().Where(x => !x.BlockSync &&
                                                                                    (lastMeasFolders.Any(n => x.ParentFolderId == n.Id))).ToList();

                if (!retval.Any())
                {
                    break;
                }
                else
                {
                    resultMeasFolders.AddRange(retval);
                    lastMeasFolders = retval;
                }
            }

            return resultMeasFolders;
        }

        /// <summary>
        /// Same level-by-level walk as for measurement folders, applied to session template
        /// folders.
        /// </summary>
        private List<SessionTemplateFolder> PopulateNonBlockedSessionTemplateFolders(OceanNextDbContext dbContext)
        {
            List<SessionTemplateFolder> lastSessionTemplateFolders = dbContext.SessionTemplateFolder.ToList().Where(x => !x.BlockSync &&
                                                                       (x.ParentFolderId == Guid.Empty ||
                                                                        this.VirtualFolders.Any(v => v.Id == x.ParentFolderId)
                                                                        )).ToList();
            List<SessionTemplateFolder> resultSessionTemplateFolders = new List<SessionTemplateFolder>();
            resultSessionTemplateFolders.AddRange(lastSessionTemplateFolders);

            while (true)
            {
                List<SessionTemplateFolder> retval = dbContext.SessionTemplateFolder.ToList().Where(x => !x.BlockSync &&
                                                                                                        (lastSessionTemplateFolders.Any(n => x.ParentFolderId == n.Id))).ToList();

                if (!retval.Any())
                {
                    break;
                }
                else
                {
                    resultSessionTemplateFolders.AddRange(retval);
                    lastSessionTemplateFolders = retval;
                }
            }

            return resultSessionTemplateFolders;
        }

        /// <summary>
        /// Same walk again, for report template folders. Its result feeds the ReportTemplates
        /// filter in IndexEntities.
        /// </summary>
        private List<ReportTemplateFolder> PopulateNonBlockedReportTemplateFolders(OceanNextDbContext dbContext)
        {
            List<ReportTemplateFolder> lastReportTemplateFolders = dbContext.ReportTemplateFolder.ToList().Where(x => !x.BlockSync &&
                                                                       (x.ParentFolderId == Guid.Empty ||
                                                                        this.VirtualFolders.Any(v => v.Id == x.ParentFolderId)
                                                                        )).ToList();
            List<ReportTemplateFolder> resultReportTemplateFolders = new List<ReportTemplateFolder>();
            resultReportTemplateFolders.AddRange(lastReportTemplateFolders);

            while (true)
            {
                List<ReportTemplateFolder> retval = dbContext.ReportTemplateFolder.ToList().Where(x => !x.BlockSync &&
                                                                                                        (lastReportTemplateFolders.Any(n => x.ParentFolderId == n.Id))).ToList();

                if (!retval.Any())
                {
                    break;
                }
                else
                {
                    resultReportTemplateFolders.AddRange(retval);
                    lastReportTemplateFolders = retval;
                }
            }

            return resultReportTemplateFolders;
        }
    }
}
