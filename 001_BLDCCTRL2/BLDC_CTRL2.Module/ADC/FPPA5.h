#ifndef _FPPA5_H
#define _FPPA5_H

void	FPPA5 (void);
//电压输入：ADC_In为输入电压(对应解析度)
extern	uint16_t	ADC_In;
extern	bit			ADC_Get_Bit;

//软件FG
extern	uint16_t	FG_CN_SPD;
extern	bit			GetSWFGCycleBit;

#endif
