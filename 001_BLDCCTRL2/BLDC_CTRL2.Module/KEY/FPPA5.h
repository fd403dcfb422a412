#ifndef _FPPA5_H
#define _FPPA5_H

void	FPPA5 (void);
//按键：KeyMode为当前档位
extern	byte	KeyMode;
extern	bit		GetKeyBit;
extern	bit		KeyLessBit;

//软件FG
extern	uint16_t	FG_CN_SPD;
extern	bit			GetSWFGCycleBit;

#endif
