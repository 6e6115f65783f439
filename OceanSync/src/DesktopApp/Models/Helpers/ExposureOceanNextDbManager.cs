/*
 * Wraps one exposure-log SQLite file: it loads the file, turns its section tables into a nested
 * cloud DTO tree, finds columns the EF model does not know, and keeps or removes the file after a
 * sync. AddDbFile must be called first, because it sets the path, a Base64 copy of the file's
 * bytes and the ExposureDbContext that the other members use. GetExposuresRequest reads all five
 * tables and nests exposures and meter probes under sections, then measurements and attachments
 * under exposures. SyncCleanUp chooses between copying the file to the error folder and deleting
 * it, based on the sync outcome and the Debug registry value.
 */
using AutoMapper;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using OceanSync.Core.Data;
using OceanSync.Core.Data.Entities.ExposureLogs;
using OceanSync.Core.Helper;
using OceanSync.Core.Model.ExposureLogs;
using OceanSync.DesktopApp.Exceptions;
using OceanSync.DesktopApp.Helper;
using System.IO;

namespace OceanSync.DesktopApp.Models.Helpers;

public class ExposureOceanNextDbManager
{
    private IMapper _mapper { get; }

    private string _path;
    private string _databaseSqlBase64;
    private ExposureDbContext _context;

    public ExposureOceanNextDbManager(IMapper mapper)
    {
        _mapper = mapper;
    }

    public void AddDbFile(string filepath)
    {
        _path = filepath;
        byte[] bytes;
        // FileShare.ReadWrite lets the file open while another handle has it open for writing. The
        // whole file is then held in memory as a Base64 string captured at this moment.
        using (FileStream fs = new FileStream(_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            bytes = new byte[fs.Length];
            fs.Read(bytes, 0, bytes.Length);
        }
        _databaseSqlBase64 = Convert.ToBase64String(bytes);
        _context = new ExposureDbContext(_path);
    }

    public bool DeleteDatabase()
    {
        // Forcing a collection and waiting for finalizers lets unreferenced connection objects
        // release their file handles before EnsureDeleted removes the file. EnsureDeleted returns
        // false when there is no database to delete.
        GC.Collect();
        GC.WaitForPendingFinalizers();
        
        return _context.Database.EnsureDeleted();
    }

    public List<SectionItemCloud> GetExposuresRequest()
    {
        List<SectionItem> sectionItems = _context.Section.ToList();
        List<SectionExposureItem> sectionExposures = _context.SectionExposure.ToList();
        List<SectionExposureAttachItem> sectionExposureAttachs = _context.SectionExposureAttach.ToList();
        List<SectionExposureMeasItem> sectionExposureMeas = _context.SectionExposureMeas.ToList();
        List<SectionMeterProbeItem> sectionMeterProbes = _context.SectionMeterProbe.ToList();

        return GenerateSectionRequest(sectionItems, sectionExposures, sectionExposureAttachs, sectionExposureMeas, sectionMeterProbes);
    }

    public string? GetSqlIfExcessData()
    {
        // The Base64 snapshot is returned only when at least one known table has a column the
        // model lacks, and null is returned when there is none. The snapshot reflects the file as
        // AddDbFile read it, not any later changes.
        var knownTables = _context.GetKnownTables();
        var excessColumnsCount = NumOfExcessColumns(knownTables);

        if (excessColumnsCount <= 0)
            return null;

        return _databaseSqlBase64;
    }

    public void Dispose()
    {
        _context.Dispose();
    }

    public void SyncCleanUp(bool success)
    {
        // A failed sync, or a Debug value above zero, goes through MoveOrCopy. Only a successful
        // sync with Debug at zero or below deletes the file directly.
        if (!success ||
            RegistryHelper.ReadIntFromOceanSyncRegistry("Debug") > 0)
        {
            MoveOrCopy();
        }
        else
        {
            try
            {
                DeleteDatabase();
            }
            catch (Exception e)
            {
                throw new ExposureLogFileDeleteException("Can not delete ExposureLog file " + _path + "\n" + e.Message);
            }
        }
    }

    public void MoveOrCopy()
    {
        var filename = Path.GetFileNameWithoutExtension(_path);
        var extenstion = Path.GetExtension(_path);
        var currentDate = DateTime.UtcNow.ToString("yyyy_MM_dd_HH_mm_ss");
        // A UTC timestamp is added before the extension, so log.db becomes
        // log_<yyyy_MM_dd_HH_mm_ss>.db. Two failures in the same second give the same name, and
        // File.Copy then refuses to overwrite and throws.
        filename = filename + "_" + currentDate + extenstion;
        var errorFolder = AppDataFolderHelper.GetSyncErrorFolder();
        var newDest = Path.Join(errorFolder + filename);

        try
        {
            File.Copy(_path, newDest);
        }
        catch (Exception e)
        {
            // A copy failure stops here, so the original file is never deleted without a copy.
            throw new ExposureLogFileCopyException("Can not copy ExposureLog file " + _path + "\n" + e.Message);
        }

        // Any nonzero Debug value keeps the original next to the copy.
        if (RegistryHelper.ReadIntFromOceanSyncRegistry("Debug") == 0)
        {
            try
            {
                DeleteDatabase();
            }
            catch (Exception e)
            {
                throw new ExposureLogFileDeleteException("Can not delete ExposureLog file " + _path + "\n" + e.Message);
            }
        }
    }

    private int NumOfExcessColumns(IReadOnlyCollection<IEntityType> knownTables)
    {
        return knownTables.Sum(table => GetExcessColumns(table).Count);
    }

    private Dictionary<string, string> GetExcessColumns(IEntityType table)
    {
        Dictionary<string, string> result = new Dictionary<string, string>();

        var tableName = table.GetTableName();
        // Model property names are compared with the file's column names by exact, case-sensitive
        // match.
        var columns = table.GetProperties().Select(field => field.Name).ToList();

        using (var connection = new SqliteConnection("Data Source=" + _path))
        {
            connection.Open();
            var command = connection.CreateCommand();
            // Double quotes in the table name are doubled so it stays a single quoted identifier.
            // LIMIT 1 keeps the query cheap, since only the column metadata of the result is read.
            command.CommandText = "SELECT * FROM \"" + tableName?.Replace("\"", "\"\"") + "\" LIMIT 1";

            using (SqliteDataReader reader = command.ExecuteReader())
            {
                int columnCount = reader.FieldCount;
                for (int i = 0; i < columnCount; i++)
                {
                    var columnName = reader.GetName(i);
                    var datatype = reader.GetDataTypeName(i);

                    if (columns.Find(s => s == columnName) == null)
                    {
                        result.Add(columnName, datatype);
                    }
                }
            }
            // Clearing the pool drops the pooled native connection so it does not keep the file
            // open for the later delete.
            SqliteConnection.ClearPool(connection);
            return result;
        }
    }

    private List<SectionItemCloud> GenerateSectionRequest(
        List<SectionItem> sectionItems,
        List<SectionExposureItem> sectionExposures,
        List<SectionExposureAttachItem> sectionExposureAttachs,
        List<SectionExposureMeasItem> sectionExposureMeas,
        List<SectionMeterProbeItem> sectionMeterProbes)
    {

        List<SectionItemCloud> sectionItemDTOs = sectionItems.Select(x => _mapper.Map<SectionItemCloud>(x)).ToList();
        // Exposures must be attached before measurements and attachments, because those two steps
        // look for their parent among the exposures already placed under sections.
        AssignSectionExposuresToSectionItemDTOs(ref sectionItemDTOs, sectionExposures);
        AssignSectionMeterProbesToSectionItemDTOs(ref sectionItemDTOs, sectionMeterProbes);
        AssignSectionExposureMeasItemsToSectionExposureItemDTOs(ref sectionItemDTOs, sectionExposureMeas);
        AssignSectionExposureAttachsToSectionExposureItemDTOs(ref sectionItemDTOs, sectionExposureAttachs);

        return sectionItemDTOs;
    }

    private void AssignSectionExposuresToSectionItemDTOs(ref List<SectionItemCloud> sectionItemDTOs, List<SectionExposureItem> sectionExposures)
    {
        foreach (var sectionExposure in sectionExposures)
        {
            // The first section with a matching id receives the exposure. Rows whose section is
            // missing are dropped without error, and a section with no rows keeps its list as the
            // mapper left it.
            var sectionItemDTO = sectionItemDTOs.FirstOrDefault(s => s.SectionId == sectionExposure.SectionID);

            if (sectionItemDTO != null)
            {
                var sectionExposureItemDTO = _mapper.Map<SectionExposureItemCloud>(sectionExposure);
                sectionItemDTO.SectionExposureItems ??= new List<SectionExposureItemCloud>();
                sectionItemDTO.SectionExposureItems.Add(sectionExposureItemDTO);
            }
        }
    }

    private void AssignSectionMeterProbesToSectionItemDTOs(ref List<SectionItemCloud> sectionItemDTOs, List<SectionMeterProbeItem> sectionMeterProbes)
    {
        foreach (var sectionMeterProbe in sectionMeterProbes)
        {
            var sectionItemDTO = sectionItemDTOs.FirstOrDefault(s => s.SectionId == sectionMeterProbe.SectionID);

            if (sectionItemDTO != null)
            {
                var sectionMeterProbeItemDTO = _mapper.Map<SectionMeterProbeItemCloud>(sectionMeterProbe);
                sectionItemDTO.SectionMeterProbeItems ??= new List<SectionMeterProbeItemCloud>();
                sectionItemDTO.SectionMeterProbeItems.Add(sectionMeterProbeItemDTO);
            }
        }
    }

    private void AssignSectionExposureMeasItemsToSectionExposureItemDTOs(ref List<SectionItemCloud> sectionItemDTOs, List<SectionExposureMeasItem> sectionExposureMeasItems)
    {
        foreach (var sectionExposureMeasItem in sectionExposureMeasItems)
        {
            // For example, a measurement with SectionExposureID 7 is added to the first placed
            // exposure whose SectionExposureId is 7. It is dropped if no such exposure was placed,
            // which includes the case where that exposure's own section was missing.
            var sectionExposureItemDTO = sectionItemDTOs
                .SelectMany(x => x.SectionExposureItems ?? Enumerable.Empty<SectionExposureItemCloud>())
                .FirstOrDefault(s => s.SectionExposureId == sectionExposureMeasItem.SectionExposureID);

            if (sectionExposureItemDTO != null)
            {
                var sectionExposureMeasItemDTO = _mapper.Map<SectionExposureMeasItemCloud>(sectionExposureMeasItem);
                sectionExposureItemDTO.SectionExposureMeasItem ??= new List<SectionExposureMeasItemCloud>();
                sectionExposureItemDTO.SectionExposureMeasItem.Add(sectionExposureMeasItemDTO);
            }
        }
    }

    private void AssignSectionExposureAttachsToSectionExposureItemDTOs(ref List<SectionItemCloud> sectionItemDTOs, List<SectionExposureAttachItem> sectionExposureAttachs)
    {
        foreach (var sectionExposureAttach in sectionExposureAttachs)
        {
            // Attachments use the same lookup as measurements, searching every section's exposures
            // for each row.
            var sectionExposureItemDTO = sectionItemDTOs
                .SelectMany(x => x.SectionExposureItems ?? Enumerable.Empty<SectionExposureItemCloud>())
                .FirstOrDefault(s => s.SectionExposureId == sectionExposureAttach.SectionExposureID);

            if (sectionExposureItemDTO != null)
            {
                var sectionExposureAttachItemDTO = _mapper.Map<SectionExposureAttachItemCloud>(sectionExposureAttach);
                sectionExposureItemDTO.SectionExposureAttachItem ??= new List<SectionExposureAttachItemCloud>();
                sectionExposureItemDTO.SectionExposureAttachItem.Add(sectionExposureAttachItemDTO);
            }
        }
    }
}
