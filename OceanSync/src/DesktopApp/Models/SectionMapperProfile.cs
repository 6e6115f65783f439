/*
 * Registers AutoMapper maps from the local exposure-log section entities to their cloud
 * counterparts, one map per entity pair. Members with matching names are left to AutoMapper's own
 * matching, and the ForMember calls set each identifier link explicitly, such as UserID to UserId.
 */
using AutoMapper;
using OceanSync.Core.Data.Entities.ExposureLogs;
using OceanSync.Core.Model.ExposureLogs;

namespace OceanSync.DesktopApp.Models
{
    public class SectionMapperProfile : Profile
    {
        public SectionMapperProfile()
        {
            // The user and section IDs are mapped explicitly between the two spellings rather than
            // left to name matching.
            CreateMap<SectionItem, SectionItemCloud>()
                .ForMember(dest => dest.UserId, opt => opt.MapFrom(src => src.UserID))
                .ForMember(dest => dest.SectionId, opt => opt.MapFrom(src => src.SectionID));
            CreateMap<SectionExposureItem, SectionExposureItemCloud>()
                .ForMember(dest => dest.SectionExposureId, opt => opt.MapFrom(src => src.SectionExposureID));
            CreateMap<SectionMeterProbeItem, SectionMeterProbeItemCloud>()
                .ForMember(dest => dest.SectionMeterProbeId, opt => opt.MapFrom(src => src.SectionMeterProbeID));
            // The measurement map carries three ID links: its own ID, the meter-probe it belongs
            // to and the column.
            CreateMap<SectionExposureMeasItem, SectionExposureMeasItemCloud>()
                .ForMember(dest => dest.SectionExposureMeasId, opt => opt.MapFrom(src => src.SectionExposureMeasID))
                .ForMember(dest => dest.SectionMeterProbeId, opt => opt.MapFrom(src => src.SectionMeterProbeID))
                .ForMember(dest => dest.ColumnId, opt => opt.MapFrom(src => src.ColumnID));
            CreateMap<SectionExposureAttachItem, SectionExposureAttachItemCloud>()
                .ForMember(dest => dest.SectionExposureAttachId, opt => opt.MapFrom(src => src.SectionExposureAttachID));
        }
    }
}
