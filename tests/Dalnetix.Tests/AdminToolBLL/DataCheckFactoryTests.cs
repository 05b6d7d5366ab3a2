using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using DC = Dalnetix.WinClient.DataCheck.Value;

namespace Dalnetix.Tests.AdminToolBLL;

public class DataCheckFactoryTests
{
    [Fact]
    public void A_run_keeps_its_parameters_only_when_it_has_some()
    {
        var run = new DC.DataCheckRunDto { Id = Guid.NewGuid(), Section = "SalesData", Parameters = [new DC.DataCheckRunParamDto { Key = "@FROM", Value = "'2024-01-01'" }] };

        var dto = DataCheckFactory.CreateDataCheckRunDto(run);

        Assert.Equal((run.Id, "SalesData"), (dto.Id, dto.Section));
        Assert.Equal(("@FROM", "'2024-01-01'"), (dto.Parameters.Single().Key, dto.Parameters.Single().Value));
        Assert.Null(DataCheckFactory.CreateDataCheckRunDto(new DC.DataCheckRunDto { Parameters = [] }).Parameters);
        Assert.Null(DataCheckFactory.CreateDataCheckRunDto(new DC.DataCheckRunDto()).Parameters);
    }

    [Fact]
    public void Run_item_data_keeps_its_type_by_name_and_a_parameter_keeps_its_default_sql()
    {
        var data = DataCheckFactory.CreateDataCheckData(new DC.DataCheckRunItemDataVO { Type = DC.ItemDataType.ServerDifference, ItemCount = 3, ChunkNo = 1, Data = "<x/>" });
        Assert.Equal(("ServerDifference", 3, 1, "<x/>"), (data.Type, data.ItemCount, data.ChunkNo, data.Data));

        var param = DataCheckFactory.CreateDataCheckParam(new DC.DataCheckParameterVO { Name = "@USER", DefaultSql = "select 1" });
        Assert.Equal(("@USER", "select 1"), (param.Name, param.DefaultSQL));
    }
}
