/*
 * Contract for a disposable reader that is initialized with a ProcessFile, yields raw records
 * through Read and turns each one into an ExportRecord through Convert.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.DataProcess;

public interface IInputProvider : IDisposable
{
	void Initialize(ProcessFile file);

	void ValidateStructure();

	IEnumerable<object> Read();

	ExportRecord Convert(object record);

	void Finished();

	void GatherData();

	string ProcessingMessage { get; }

	List<ExcelColumn> GetExcelColumns();

	IEnumerable ProvideData();
}
